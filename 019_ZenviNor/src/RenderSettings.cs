/*
 * Holds twelve rendering parameters on top of GraphicsStateBase, each read and written through its
 * own pair of methods. The setters only assign the field, with no validation, so negative numbers
 * or null references are stored as given. Fields that were never set keep their type defaults.
 */
using ZenviNor;

internal sealed class RenderSettings : GraphicsStateBase
{
    private Rectangle bounds;

    private int depth;

    private int width;

    private int height;

    private int quality;

    private int threshold;

    private int offset;

    private Brush2 palette;

    private ColorIndex layer;

    private int flags;

    private int index;

    private StreamBundle source;

    public Rectangle Bounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    public int Depth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int Width()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int Height()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int Quality()
    {
        return quality;
    }

    public void SetQuality(int value)
    {
        quality = value;
    }

    public int Threshold()
    {
        return threshold;
    }

    public void SetThreshold(int value)
    {
        threshold = value;
    }

    public int Offset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public Brush2 Palette()
    {
        return palette;
    }

    public void SetPalette(Brush2 value)
    {
        palette = value;
    }

    public ColorIndex Layer()
    {
        return layer;
    }

    public void SetLayer(ColorIndex value)
    {
        layer = value;
    }

    public int Flags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    public int Index()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public StreamBundle Source()
    {
        return source;
    }

    public void SetSource(StreamBundle value)
    {
        source = value;
    }
}
