/// <summary>
/// Exception type derived from DocumentSourceBase whose message is taken from the string table.
/// </summary>
internal sealed class LayoutBugException : DocumentSourceBase
{
    internal LayoutBugException() : 
        base(StringTable.Get(1247620629))
    {
    }
}
