/// <summary>
/// Stores a graphics header as plain fields: a color-index header, an origin and an extent as
/// 16-bit x and y pairs, 16-bit paddings for each edge, and a stream bundle of settings. Every
/// accessor reads or writes its field directly with no range checks, so negative or inconsistent
/// extents are kept as given. The constructor creates an empty settings bundle, so settings are
/// non-null until a caller sets null, while the header stays null until set. Shorts default to
/// zero, so a fresh record has zero origin, extent and padding.
/// </summary>
internal sealed class GraphicsHeaderRecord : Element5
{
    private ColorIndex header;

    private short originX;

    private short originY;

    private short extentX;

    private short extentY;

    private short paddingTop;

    private short paddingLeft;

    private short paddingBottom;

    private short paddingRight;

    private StreamBundle settings;

    public GraphicsHeaderRecord()
    {
        SetSettings(new StreamBundle());
    }

    public ColorIndex GetHeader()
    {
        return header;
    }

    public void SetHeader(ColorIndex value)
    {
        header = value;
    }

    public short GetOriginX()
    {
        return originX;
    }

    public void SetOriginX(short value)
    {
        originX = value;
    }

    public short GetOriginY()
    {
        return originY;
    }

    public void SetOriginY(short value)
    {
        originY = value;
    }

    public short GetExtentX()
    {
        return extentX;
    }

    public void SetExtentX(short value)
    {
        extentX = value;
    }

    public short GetExtentY()
    {
        return extentY;
    }

    public void SetExtentY(short value)
    {
        extentY = value;
    }

    public short GetPaddingTop()
    {
        return paddingTop;
    }

    public void SetPaddingTop(short value)
    {
        paddingTop = value;
    }

    public short GetPaddingLeft()
    {
        return paddingLeft;
    }

    public void SetPaddingLeft(short value)
    {
        paddingLeft = value;
    }

    public short GetPaddingBottom()
    {
        return paddingBottom;
    }

    public void SetPaddingBottom(short value)
    {
        paddingBottom = value;
    }

    public short GetPaddingRight()
    {
        return paddingRight;
    }

    public void SetPaddingRight(short value)
    {
        paddingRight = value;
    }

    public StreamBundle GetSettings()
    {
        return settings;
    }

    public void SetSettings(StreamBundle value)
    {
        settings = value;
    }
}
