/// <seealso cref="BlockRecordSerializer2" />
/// <seealso cref="ViewportSetup" />
internal class BlockRecordSerializer2 : ViewportSetup
{
    #region Methods

    #region Public Methods

    /// <summary>
    /// Strings are loaded before the base reset so that any ReadNextString call made while the base
    /// reads sees the new buffer with its index back at zero.
    /// </summary>
    public override void ResetBeforeRead()
    {
        this.LoadStrings();
        base.ResetBeforeRead();
    }

    public override void ProcessEntityBody(BitWriter5 writer)
    {
        // The base body write runs between StartNewBuffer and CommitBuffer, and this bracketing
        // order must be kept.
        this.StartNewBuffer();

        base.ProcessEntityBody(writer);

        this.CommitBuffer();
    }

    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// Returns the string at the current index of the GetColor buffer, then advances the index by
    /// one; after LoadStrings the first call returns entry 0 and the next returns entry 1.
    /// </summary>
    internal override string ReadNextString()
    {
        string vHandleString;
        int vPickPosition;

        vHandleString = GetColor()[GetColorIndex()];
        vPickPosition = GetColorIndex() + 1;
        SetColorIndex(vPickPosition);

        return vHandleString;
    }

    internal override void WriteTextValue(string value)
    {
        WriteString(value);
    }

    #endregion Internal Methods

    #region Protected Methods

    protected override void ReadBlockHeader()
    {
        this.SeekToOwnerHandle();
        base.ReadBlockHeader();
    }

    protected override void ReadBlockEntity(BitWriter5 writer)
    {
        this.ResetHandleBase();

        base.ReadBlockEntity(writer);
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Always starts from a new buffer at index 0. The flag bit sits one before the owner handle
    /// position, so a handle of 1000 tests bit 999. Only when that bit is set is the buffer opened
    /// there and filled; otherwise later reads find no loaded strings.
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
