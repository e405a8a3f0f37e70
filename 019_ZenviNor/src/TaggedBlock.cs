/// <summary>
/// Image wrapper that carries a label, a header byte array, a payload byte array and layer
/// settings. The copy constructor hands the source to the base and then copies all four through the
/// accessors.
/// </summary>
internal class TaggedBlock : ImageWrapper2
{
    private ImageLayerState _settings;
    private byte[] _payload;
    private byte[] _header;
    private string _label;

    /// <summary>
    /// Initializes a new instance of the <see cref="TaggedBlock"/> class and its fields.
    /// </summary>
    /// <param name="inst">The <see cref="TaggedBlock"/> instance.</param>
    public TaggedBlock(TaggedBlock inst) : base(inst)
    {
        // Arrays are assigned by reference, so the copy and the source share the same header and
        // payload bytes until one of them is replaced.
        SetLabel(inst.GetLabel());
        SetHeader(inst.GetHeader());
        SetSettings(inst.GetSettings());
        SetPayload(inst.GetPayload());
    }

    public ImageLayerState GetSettings() => _settings;

    public void SetSettings(ImageLayerState value)
    {
        _settings = value;
    }

    public byte[] GetPayload() => _payload;

    public void SetPayload(byte[] value)
    {
        _payload = value;
    }

    public byte[] GetHeader() => _header;

    public void SetHeader(byte[] value)
    {
        _header = value;
    }

    public string GetLabel() => _label;

    public void SetLabel(string value)
    {
        _label = value;
    }
}
