/// <summary>
/// Holds a group of rendering state objects together with a mode, scale, enabled flag and optional
/// extra point. The default constructor creates a fresh instance of each component, sets mode 1,
/// scale 0, disabled and no extra data, and leaves origin unassigned. The copy constructor builds a
/// new component object from each of the source's, copying extra data only when it is non-null.
/// Setters for the reference components ignore null, so those fields stay non-null once
/// constructed. SetMode ignores values below 0, above 21, and 10 and 20, keeping the previous mode.
/// </summary>
internal sealed class RenderState6
{
    private Offset2D origin;
    private Coordinate palette;
    private Vector2Pair theme;
    private int mode;
    private PixelFormatOptions canvas;
    private ValuePair style;
    private Dimensions6 document;
    private BoundedSelector history;
    private RendererSettings renderer;
    private bool isEnabled;
    private double scale;
    private DoublePoint extraData;

    internal RenderState6()
    {
        SetDocument(new Dimensions6());
        SetHistory(new BoundedSelector());
        SetPalette(new Coordinate());
        SetStyle(new ValuePair());
        SetCanvas(new PixelFormatOptions());
        SetRenderer(new RendererSettings());
        SetTheme(new Vector2Pair());
        SetMode(1);
        SetExtraData(null);
        SetScale(0d);
        SetIsEnabled(false);
    }

    internal RenderState6(RenderState6 source)
    {
        SetDocument(new Dimensions6(source.GetDocument()));
        SetHistory(new BoundedSelector(source.GetHistory()));
        SetPalette(new Coordinate(source.GetPalette()));
        SetStyle(new ValuePair(source.GetStyle()));
        SetCanvas(new PixelFormatOptions(source.GetCanvas()));
        SetRenderer(new RendererSettings(source.GetRenderer()));
        SetTheme(new Vector2Pair(source.GetTheme()));
        SetMode(source.GetMode());
        SetExtraData(source.GetExtraData() == null ? null : new DoublePoint(source.GetExtraData()));
        SetScale(source.GetScale());
        SetIsEnabled(source.GetIsEnabled());
    }

    internal Offset2D GetOrigin()
    {
        return origin;
    }

    internal void SetOrigin(Offset2D value)
    {
        origin = value;
    }

    internal bool GetIsEnabled()
    {
        return isEnabled;
    }

    internal void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    internal double GetScale()
    {
        return scale;
    }

    internal void SetScale(double value)
    {
        scale = value;
    }

    internal DoublePoint GetExtraData()
    {
        return extraData;
    }

    internal void SetExtraData(DoublePoint value)
    {
        extraData = value;
    }

    internal int GetMode()
    {
        return mode;
    }

    internal void SetMode(int value)
    {
        if (value < 0 || value == 10 || value == 20 || value > 21)
            return;

        mode = value;
    }

    internal RendererSettings GetRenderer()
    {
        return renderer;
    }

    internal void SetRenderer(RendererSettings value)
    {
        if (value == null)
            return;

        renderer = value;
    }

    internal PixelFormatOptions GetCanvas()
    {
        return canvas;
    }

    internal void SetCanvas(PixelFormatOptions value)
    {
        if (value == null)
            return;

        canvas = value;
    }

    internal Vector2Pair GetTheme()
    {
        return theme;
    }

    internal void SetTheme(Vector2Pair value)
    {
        if (value == null)
            return;

        theme = value;
    }

    internal ValuePair GetStyle()
    {
        return style;
    }

    internal void SetStyle(ValuePair value)
    {
        if (value == null)
            return;

        style = value;
    }

    internal Coordinate GetPalette()
    {
        return palette;
    }

    internal void SetPalette(Coordinate value)
    {
        if (value == null)
            return;

        palette = value;
    }

    internal Dimensions6 GetDocument()
    {
        return document;
    }

    internal void SetDocument(Dimensions6 value)
    {
        if (value == null)
            return;

        document = value;
    }

    internal BoundedSelector GetHistory()
    {
        return history;
    }

    internal void SetHistory(BoundedSelector value)
    {
        if (value == null)
            return;

        history = value;
    }
}
