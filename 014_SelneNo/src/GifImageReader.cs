/// <summary>
/// Skips seven bytes, reads a 32-bit size, and sets the record's position to that size plus 16.
/// </summary>
internal sealed class GifImageReader : PositionedRecord
{
    public override void ApplyToTarget(NestedStreamContext wmfCommandDataReader)
    {
        wmfCommandDataReader.GetActiveStream().Seek(7, System.IO.SeekOrigin.Current);
        int fileSize = wmfCommandDataReader.GetActiveWriter().ReadInt32();
        SetPosition(fileSize + 16);
    }
}
