using UnityEngine;
using System;
using System.Runtime.InteropServices;

//This class initialize pinned array for unmanaged texture update.
//Texture colors will be updated through pointer as unmanaged memory space.
public class TextureColors {
    private Color[] _colors;
    private IntPtr _ptr;

    /// <summary>
    /// The pinned handle is never freed, so the array stays pinned for the app's lifetime.
    /// </summary>
    public TextureColors(int textureWidth, int textureHeight)
    {
        //ALLOCATE ARRAY IN ROW ORDER SCHEMA.
        _colors = new Color[textureWidth * textureHeight];
        // Native code writes through this address, so the array must not move.
        _ptr = GCHandle.Alloc(_colors, GCHandleType.Pinned).AddrOfPinnedObject();
    }
    
    public Color[] colors { get { return _colors; } }
    public IntPtr ptr { get { return _ptr; } }
}
