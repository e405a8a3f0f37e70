/*
 * Holds a width, a version, layer buffers and raw bytes as settable properties; only Version
 * checks its input.
 */
using System;

internal sealed class RasterOptions2 : ContextBase
{
    private int width;
    private int version;
    private DualBuffer[] layers;
    private byte[] data;

    public int Width
    {
        get { return this.width; }
        set { this.width = value; }
    }

    /// <summary>
    /// Gets or sets the version; only 1 is accepted
    /// </summary>
    public int Version
    {
        get
        {
            return this.version;
        }

        set
        {
            // Any value other than 1 throws before the field changes. The field therefore stays at
            // its default 0 until 1 is assigned.
            if (value != 1)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691395));
            }

            this.version = value;
        }
    }

    public DualBuffer[] Layers
    {
        get { return this.layers; }
        set { this.layers = value; }
    }

    public byte[] Data
    {
        get { return this.data; }
        set { this.data = value; }
    }
}
