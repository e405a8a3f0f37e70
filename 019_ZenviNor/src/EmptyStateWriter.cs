/// <summary>
/// Writes no extra or body data; its footer is a zero small int followed by two false flags.
/// </summary>
internal class EmptyStateWriter:LeaderWriter
{
    protected override void WriteExtra()
    {
    }

    protected override void WriteBody()
    {
    }

    protected override void WriteFooter()
    {
        WriteSmallInt(0);
        WriteFlag(false);
        WriteFlag(false);
    }
}
