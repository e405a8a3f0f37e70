/// <summary>
/// Text-style record parsed from raw bytes: after the base fields, Initialize reads the X, Y and Z
/// scale as doubles, then a label string decoded with the stored channel settings.
/// </summary>
[Label]
internal sealed class BufferedRecord : TextStyleEntity
{
    private ChannelSettings _settings;

    public BufferedRecord(byte[] data, ChannelSettings settings)
        : base(data)
    {
        this._settings = settings;

        this.SetOwner(BinaryRecordType.TextStyle);
    }

    public override void Initialize()
    {
        base.Initialize();

        this.SetScaleX(this.ReadDouble());
        this.SetScaleY(this.ReadDouble());
        this.SetScaleZ(this.ReadDouble());
        this.SetLabel(this.ReadAnsiString(this._settings));
    }
}
