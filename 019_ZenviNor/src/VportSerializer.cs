#region Type: VportSerializer
/// <seealso cref="VportSerializer" />
/// <seealso cref="VportTableWriter3" />
internal sealed class VportSerializer : VportTableWriter3
{
    #region Methods

    #region Public Methods

    /// <summary>
    /// Strings are loaded before the base body read so that ReadText sees the new buffer from index
    /// 0.
    /// </summary>
    public override void ReadBody()
    {
        this.LoadStrings();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        // StartNewBuffer and CommitBuffer bracket the base write, and that order must be kept.
        this.StartNewBuffer();

        base.Process(writer);

        this.CommitBuffer();
    }

    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// Returns the buffer entry at the current index and moves the index on by one, so successive
    /// calls return the stored strings in order.
    /// </summary>
    internal override string ReadText()
    {
        string vHandleString;
        int vPickPosition;

        vHandleString = base.GetColor()[base.GetColorIndex()];
        vPickPosition = base.GetColorIndex() + 1;
        base.SetColorIndex(vPickPosition);

        return vHandleString;
    }

    internal override void WriteText(string value)
    {
        base.WriteString(value);
    }

    #endregion Internal Methods

    #region Protected Methods

    /// <summary>
    /// SeekToOwnerHandle runs first, then the base tail read.
    /// </summary>
    protected override void ReadTail()
    {
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        this.ResetHandleBase();

        base.WriteFields(writer);
    }

    /// <summary>
    /// This variant stores no index value: reads yield 0 and writes emit nothing, which keeps both
    /// directions in step.
    /// </summary>
    protected override short ReadIndexValue()
    {
        return 0;
    }

    protected override void WriteIndexValue(short value)
    {
        // nothing
    }

    /// <summary>
    /// Reads the lights flag bit, the light type byte, the brightness and contrast doubles, then
    /// the ambient color; WriteTrailer must emit them in the same order.
    /// </summary>
    protected override void ReadTrailer()
    {
        this.GetViewport().DefaultLights = this.ReadBit();
        this.GetViewport().DefaultLightType = this.ReadByteValue();
        this.GetViewport().TableBrightness = this.ReadDoubleField();
        this.GetViewport().TableContrast = this.ReadDoubleField();
        this.GetViewport().AmbientColor1 = this.ReadColorIndex();
    }

    /// <summary>
    /// Reads Flags then MajorGridLines, matching the two small ints that WriteViewExtension appends
    /// after the base extension.
    /// </summary>
    protected override void ReadFooter()
    {
        this.GetViewport().Flags = this.ReadShort();
        this.GetViewport().MajorGridLines = this.ReadShort();
    }

    protected override void WriteTrailer()
    {
        this.reader.WriteFlag(this.GetViewport().DefaultLights);
        this.reader.WriteByte((byte)this.GetViewport().DefaultLightType);
        this.reader.WriteDouble(this.GetViewport().TableBrightness);
        this.reader.WriteDouble(this.GetViewport().TableContrast);
        this.reader.WriteColor(this.GetViewport().AmbientColor1);
    }

    protected override void WriteViewExtension()
    {
        base.WriteViewExtension();
        this.reader.WriteSmallInt(this.GetViewport().Flags);
        this.reader.WriteSmallInt(this.GetViewport().MajorGridLines);
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Starts from a new buffer at index 0 and reads strings only when the bit just before the
    /// owner handle position is set, for example bit 499 for a handle of 500.
    /// </summary>
    private void LoadStrings()
    {
        this.SetColor(new CompressedDataBuffer());
        this.SetColorIndex(0);

        long vLength;
        vLength = this.GetOwnerHandle();
        vLength--;

        // this bit is necessary
        if (this.GetStream()[vLength])
        {
            this.GetColor().Open(GetStream(), vLength, GetEncoding());
            this.GetColor().ReadStrings();
        }
    }

    #endregion Private Methods

    #endregion Methods
}
#endregion
