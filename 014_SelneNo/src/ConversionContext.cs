/// <summary>
/// Holds a source cache mode, a label, a location and a response format through plain getters and
/// setters with no validation. Both constructors set the mode to the default ResponseFormat. The
/// three-argument constructor chains to the parameterless one first and then assigns the other
/// fields, so the mode stays default until SetMode is called.
/// </summary>
internal sealed class ConversionContext
{
    private CacheMode source;

    private string label;

    private string location;

    private ResponseFormat mode;

    public ConversionContext()
    {
        this.SetMode(default(ResponseFormat));
    }

    public ConversionContext(CacheMode source, string label, string location)
        : this()
    {
        this.SetSource(source);
        this.SetLabel(label);
        this.SetLocation(location);
    }

    public CacheMode GetSource()
    {
        return this.source;
    }

    public void SetSource(CacheMode value)
    {
        this.source = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public string GetLocation()
    {
        return this.location;
    }

    public void SetLocation(string value)
    {
        this.location = value;
    }

    public ResponseFormat GetMode()
    {
        return this.mode;
    }

    public void SetMode(ResponseFormat value)
    {
        this.mode = value;
    }
}
