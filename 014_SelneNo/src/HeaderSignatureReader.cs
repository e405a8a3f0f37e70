/// <summary>
/// Skips 7 bytes and stores the next Int32 plus 16 as the position. It then skips 12 more bytes and
/// flags the options by whether another Int32 matches a constant.
/// </summary>
internal sealed class HeaderSignatureReader : PositionedRecord
{
    #region Public Methods

    public override void ApplyToTarget(NestedStreamContext data)
    {
        data.GetActiveStream().Seek(7, System.IO.SeekOrigin.Current);
        this.SetPosition(data.GetActiveWriter().ReadInt32() + 16);
        data.GetActiveStream().Seek(12, System.IO.SeekOrigin.Current);
        int sgtW = data.GetActiveWriter().ReadInt32();
        data.GetOptions().SetStatus(sgtW == 558910794);
    }
    #endregion Public Methods
}
