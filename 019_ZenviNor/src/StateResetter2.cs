/// <summary>
/// Reads one bit as the handle step and writes a false flag as the footer.
/// </summary>
internal class StateResetter2 : WipeoutObjectReader
{
    protected override void ReadHandles()
    {
        ReadBit();
    }

    protected override void ReadFooter()
    {
        reader.WriteFlag(false);
    }
}
