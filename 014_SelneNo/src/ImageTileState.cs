/// <summary>
/// A mutable record for one tile: its bounds, a component count, Numpix, tile and per-layer
/// distortion values, a packet number and a ResolutionSet array. Each property only reads or writes
/// its field. Nothing checks that the bounds are ordered, that Components has NumberComponents
/// entries, or that DistoLayer is allocated.
/// </summary>
internal sealed class ImageTileState
{
    private int minX;
    private int maxX;
    private int minY;
    private int maxY;
    private uint numberComponents;
    private int numpix;
    private double distoTile;
    private uint packetNumber;
    private ResolutionSet[] components;
    private double[] distoLayer;

    public int MinX
    {
        get
        {
            return minX;
        }
        set
        {
            minX = value;
        }
    }

    public int MaxX
    {
        get
        {
            return maxX;
        }
        set
        {
            maxX = value;
        }
    }

    public int MinY
    {
        get
        {
            return minY;
        }
        set
        {
            minY = value;
        }
    }

    public int MaxY
    {
        get
        {
            return maxY;
        }
        set
        {
            maxY = value;
        }
    }

    public uint NumberComponents
    {
        get
        {
            return numberComponents;
        }
        set
        {
            numberComponents = value;
        }
    }

    public int Numpix
    {
        get
        {
            return numpix;
        }
        set
        {
            numpix = value;
        }
    }

    public double DistoTile
    {
        get
        {
            return distoTile;
        }
        set
        {
            distoTile = value;
        }
    }

    /// <summary>
    /// The getter returns the array itself, so callers can change its elements without calling the
    /// setter. The same holds for Components.
    /// </summary>
    public double[] DistoLayer
    {
        get
        {
            return distoLayer;
        }
        set
        {
            distoLayer = value;
        }
    }

    public uint PacketNumber
    {
        get
        {
            return packetNumber;
        }
        set
        {
            packetNumber = value;
        }
    }

    public ResolutionSet[] Components
    {
        get
        {
            return components;
        }
        set
        {
            components = value;
        }
    }
}
