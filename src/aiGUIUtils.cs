/*
 * Turns an alignment value into the matching anchor point of a rectangle: a corner, an edge
 * midpoint or the centre.
 */
using UnityEngine;

public class aiGUIUtils
{
    /// <summary>
    /// Y grows downward, as in Unity GUI coordinates, so the Bottom anchors add the height.
    /// </summary>
    public static Vector2 GetOriginByAlignment(aiGUIAligment align, Rect area)
    {
        float w = area.width;
        float h = area.height;
        float x = area.x;
        float y = area.y;

        // Example: area (10, 20, 100, 50) gives (110, 70) with BottomRight and (60, 45) with
        // Center. TopLeft and any unlisted value return the area's own origin.
        switch (align)
        {
            case aiGUIAligment.TopLeft:
                break;
            case aiGUIAligment.Top:
                x += 0.5f * w;
                break;
            case aiGUIAligment.TopRight:
                x += w;
                break;
            case aiGUIAligment.Left:
                y += 0.5f * h;
                break;
            case aiGUIAligment.Center:
                x += 0.5f * w;
                y += 0.5f * h;
                break;
            case aiGUIAligment.Right:
                x += w;
                y += 0.5f * h;
                break;
            case aiGUIAligment.BottomRight:
                x += w;
                y += h;
                break;
            case aiGUIAligment.Bottom:
                x += 0.5f * w;
                y += h;
                break;
            case aiGUIAligment.BottomLeft:
                y += h;
                break;
            default:
                break;
        }

        return new Vector2(x, y);
    }
}
