/// <summary>
/// Holds the workbook and worksheets of the current scope.
/// </summary>
internal sealed class ScopeContext
{
    [TrackedAttribute]
    internal Workbook primary;

    [TrackedAttribute]
    internal Worksheet3 secondary;

    [TrackedAttribute]
    internal Worksheet2 tertiary;

    public Workbook GetPrimary()
    {
        return primary;
    }

    public Worksheet3 GetSecondary()
    {
        return secondary;
    }

    public bool Accepts(ScopeItem item, bool recursive)
    {
        // This accepts every item, whatever the arguments are.
        return true;
    }
}
