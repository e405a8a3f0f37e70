/// <summary>
/// Groups the values of one render state, each behind a plain getter and setter with no validation:
/// canvas and path state, title, font lookup, width and height, a coefficient transform,
/// color-space values, flags, blend, opacity, shading, mask settings and a byte payload. The
/// constructor gives every object-typed field its own new instance, so those getters return
/// non-null until a setter passes null. Title and data start null, and width, height, flags and
/// opacity start at zero.
/// </summary>
sealed class RenderState7
{
    private StringList canvasState;
    private DocumentProperties2 pathSettings;
    private string title;
    private StringLookup fontSettings;
    private int width;
    private int height;
    private CoefficientHolder transform;
    private ValueBuffer colorSpace;
    private int flags;
    private BlendSettings blendSettings;
    private double opacity;
    private RenderContext3 shadingSettings;
    private ItemIndex maskSettings;
    private byte[] data;

    public RenderState7()
    {
        canvasState = new StringList();
        pathSettings = new DocumentProperties2();
        fontSettings = new StringLookup();
        transform = new CoefficientHolder();
        colorSpace = new ValueBuffer();
        blendSettings = new BlendSettings();
        shadingSettings = new RenderContext3();
        maskSettings = new ItemIndex();
        // The transform starts with the six coefficients 1, 0, 0, 1, 0, 0 rather than all zeros,
        // and the color-space buffer starts with four zeros.
        transform.SetValues(new[] { 1.0, 0, 0, 1.0, 0, 0 });
        colorSpace.SetValues(new double[4]);
    }

    /// <summary>
    /// Returns the stored array itself, and the setter keeps the caller's reference, so a change
    /// made on either side is shared.
    /// </summary>
    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }

    public StringList GetCanvasState()
    {
        return this.canvasState;
    }

    public void SetCanvasState(StringList value)
    {
        this.canvasState = value;
    }

    public DocumentProperties2 GetPathSettings()
    {
        return this.pathSettings;
    }

    public void SetPathSettings(DocumentProperties2 value)
    {
        this.pathSettings = value;
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    internal StringLookup GetFontSettings()
    {
        return this.fontSettings;
    }

    internal void SetFontSettings(StringLookup value)
    {
        this.fontSettings = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    /// <summary>
    /// Getters hand out the live objects, so changing a returned transform or buffer changes this
    /// state directly.
    /// </summary>
    public CoefficientHolder GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(CoefficientHolder value)
    {
        this.transform = value;
    }

    public ValueBuffer GetColorSpace()
    {
        return this.colorSpace;
    }

    public void SetColorSpace(ValueBuffer value)
    {
        this.colorSpace = value;
    }

    public int GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(int value)
    {
        this.flags = value;
    }

    public BlendSettings GetBlendSettings()
    {
        return this.blendSettings;
    }

    public void SetBlendSettings(BlendSettings value)
    {
        this.blendSettings = value;
    }

    public double GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(double value)
    {
        // Any double is stored as given, and the setter checks no range.
        this.opacity = value;
    }

    public RenderContext3 GetShadingSettings()
    {
        return this.shadingSettings;
    }

    public void SetShadingSettings(RenderContext3 value)
    {
        this.shadingSettings = value;
    }

    public ItemIndex GetMaskSettings()
    {
        return this.maskSettings;
    }

    public void SetMaskSettings(ItemIndex value)
    {
        this.maskSettings = value;
    }
}
