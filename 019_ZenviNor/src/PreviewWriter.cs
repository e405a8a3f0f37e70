/// <summary>
/// Writes a block-header entry. It writes a false flag, then a run of 1 bytes (one per
/// drawingIndex) ended by 0, the description, and the preview bitmap as a length followed by its
/// bits.
/// </summary>
internal class PreviewWriter : BlockHeaderWriter
{
    // Virtual methods
    protected override void WriteEntryFlags() => WriteFlag(false);

    protected override void OnWriteExtras()
    {
        int index;
        for (index = 0; index < drawingIndex; index++)
        {
            WriteByte(1);
        }
        // The 0 ends the run; for drawingIndex 3 the bytes are 1, 1, 1, 0.
        WriteByte(0);
        WriteString(description);
        // A missing preview writes length 0 and no bitmap bits.
        int length = GetBlockTable().BitmapPreviewData?.Length ?? 0;
        WriteInteger(length);
        if (length > 0)
            GetBuffer().AppendBits(ByteConverter.ToBitVector(GetBlockTable().BitmapPreviewData));
    }
}
