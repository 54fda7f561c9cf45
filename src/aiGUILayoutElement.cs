/*
 * Positions a GUI rectangle relative to an anchor point of its container, or of the whole screen
 * when there is no container. UpdateDrawRect gets the anchor from aiGUIUtils.GetOriginByAlignment.
 * When the stored rect holds homogeneous fractions, it scales them by the container size, then
 * shifts the rect so the chosen side or centre sits on the anchor. Nested elements read their
 * container's drawRect, so a container must be updated before its children for their positions to
 * be current.
 */
using UnityEngine;

public class aiGUILayoutElement
{
    /// <summary>
    /// Width and height given at construction, kept as the base for scaleX and scaleY.
    /// </summary>
    private float _realWidth, _realHeight;
    private Rect _rect;
    
    protected Rect _drawRect;
    protected aiGUIAligment _align;
    protected bool _isHom;

    /// <summary>
    /// When this is null, the screen is the reference area.
    /// </summary>
    protected aiGUILayoutElement _container;

    public aiGUILayoutElement(aiGUIAligment align, Rect rect)
    {
        _align = align;
        _align = align;
        _isHom = false;
        _rect = rect;
        _drawRect = new Rect();
        _container = null;

        _realWidth = rect.width;
        _realHeight = rect.height;

        UpdateDrawRect();
    }

    public aiGUILayoutElement(aiGUIAligment align, Rect rect, bool homCoordinates, aiGUILayoutElement container)
    {
        _align = align;
        _isHom = homCoordinates;

        _rect = rect;
        _drawRect = new Rect();

        _realWidth = rect.width;
        _realHeight = rect.height;

        _container = container;

        UpdateDrawRect();

    }

    ////////////////////////////////////////////////////////////////
    // Simple wrappers

    public float x
    {
        get { return _rect.x; }
        set { _rect.x = value; UpdateDrawRect(); }
    }

    public float y
    {
        get { return _rect.y; }
        set { _rect.y = value; UpdateDrawRect(); }
    }

    public float width
    {
        get { return _rect.width; }
        set { _rect.width = value; UpdateDrawRect(); }
    }

    public float height
    {
        get { return _rect.height; }
        set { _rect.height = value; UpdateDrawRect(); }
    }

    public float scaleX
    {
        // Ratio of the current width to the original width; for example, 150 over 100 gives 1.5.
        get { return _rect.width / _realWidth; }
        // Only _rect changes here; drawRect picks up the new width at the next UpdateDrawRect
        // call.
        set { _rect.width = _realWidth * value; }
    }

    public float scaleY
    {
        get { return _rect.height / _realHeight; }
        set { _rect.height = _realHeight * value; }
    }

    public bool homCoordinates
    {
        get { return _isHom; }
        set { _isHom = value; UpdateDrawRect(); }
    }

    public Rect drawRect
    {
        get { return _drawRect; }
    }

    /// <summary>
    /// This is drawRect expressed relative to the container's drawRect. For example, (130, 70)
    /// inside a container at (100, 50) gives (30, 20).
    /// </summary>
    public Rect groupDrawRect
    {
        get
        {
            if (_container == null)
                return drawRect;

            Rect rect = new Rect(
                _drawRect.x - _container.drawRect.x,
                _drawRect.y - _container.drawRect.y,
                _drawRect.width,
                _drawRect.height);

            return rect;
        }
    }

    public void UpdateDrawRect()
    {
        Rect containerRect;

        if (_container == null)
            containerRect = new Rect(0, 0, Screen.width, Screen.height);
        else
            containerRect = _container.drawRect;

        Vector2 alignVector = aiGUIUtils.GetOriginByAlignment(_align, containerRect);

        _drawRect.x = alignVector.x;
        _drawRect.y = alignVector.y;

        float rw = width;
        float rh = height;
        float rx = x;
        float ry = y;

        // if GUI is given in homogenious coordinates
        if (_isHom)
        {
            rw *= containerRect.width;
            rh *= containerRect.height;
            rx *= containerRect.width;
            ry *= containerRect.height;
        }

        _drawRect.width = rw;
        _drawRect.height = rh;


        // Subtracts all, half or none of the size so the matching edge or centre lands on the
        // anchor plus the offset. Example: Center on an 800x600 screen with homogeneous rect (0.1,
        // 0, 0.5, 0.2) gives anchor (400, 300), size 400x120, and drawRect at (280, 240).
        switch (_align)
        {
            case aiGUIAligment.TopLeft:
                _drawRect.x += rx;
                _drawRect.y += ry;
                break;
            case aiGUIAligment.Top:
                _drawRect.x += rx - 0.5f * rw;
                _drawRect.y += ry;
                break;
            case aiGUIAligment.TopRight:
                _drawRect.x += rx - rw;
                _drawRect.y += ry;
                break;
            case aiGUIAligment.Left:
                _drawRect.x += rx;
                _drawRect.y += ry - 0.5f * rh;
                break;
            case aiGUIAligment.Center:
                _drawRect.x += rx - 0.5f * rw;
                _drawRect.y += ry - 0.5f * rh;
                break;
            case aiGUIAligment.Right:
                _drawRect.x += rx - rw;
                _drawRect.y += ry - 0.5f * rh;
                break;
            case aiGUIAligment.BottomLeft:
                _drawRect.x += rx;
                _drawRect.y += ry - rh;
                break;
            case aiGUIAligment.BottomRight:
                _drawRect.x += rx - rw;
                _drawRect.y += ry - rh;
                break;
            case aiGUIAligment.Bottom:
                _drawRect.x += rx - 0.5f * rw;
                _drawRect.y += ry - rh;
                break;
        }
    }
}
