/// <summary>
/// Combines two read ints into gjsn, shifting the second left by 16 bits.
/// </summary>
internal sealed class HeaderFlagsWriter : SizedObject
{
    protected override void ReadTail2()
    {
        int low = ReadInt();
        int high = ReadInt();
        objectData.gjsn = low | high << 16;
    }
}
