/// <summary>
/// Reads one byte as the value; 255 means a 16-bit value follows instead.
/// </summary>
[Tag]
internal sealed class VomInitializer : LegacyStreamReader
{
    protected override void ReadCurrentValue()
    {
        CurrentValue = ReadByte();

        if ( CurrentValue == 255 ) CurrentValue = ReadInt16();
    }
}
