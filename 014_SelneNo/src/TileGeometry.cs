/// <summary>
/// Mutable holder of a tile's bounds as signed X0, X1, Y0 and Y1, an unsigned width and height, a
/// band count and a band array pre-allocated with three empty slots. Every property passes its
/// value straight through, so Width and Height are never derived from the bounds and NumberBands is
/// not tied to Bands.Length. The Bands setter replaces the array reference, allowing any length or
/// null.
/// </summary>
internal sealed class TileGeometry
{
    private int x0;
    private int x1;
    private int y0;
    private int y1;
    private uint width;
    private uint height;
    private uint numberBands;
    private BandDescriptor[] bands = new BandDescriptor[3];

    public TileGeometry()
    {
    }

    public int X0
    {
        get
        {
            return x0;
        }
        set
        {
            x0 = value;
        }
    }

    public int X1
    {
        get
        {
            return x1;
        }
        set
        {
            x1 = value;
        }
    }

    public int Y0
    {
        get
        {
            return y0;
        }
        set
        {
            y0 = value;
        }
    }

    public int Y1
    {
        get
        {
            return y1;
        }
        set
        {
            y1 = value;
        }
    }

    public uint Width
    {
        get
        {
            return width;
        }
        set
        {
            width = value;
        }
    }

    public uint Height
    {
        get
        {
            return height;
        }
        set
        {
            height = value;
        }
    }

    public uint NumberBands
    {
        get
        {
            return numberBands;
        }
        set
        {
            numberBands = value;
        }
    }

    public BandDescriptor[] Bands
    {
        get
        {
            return bands;
        }
        set
        {
            bands = value;
        }
    }
}
