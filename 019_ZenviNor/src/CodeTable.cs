/// <summary>
/// A table of codes with their names and aliases.
/// </summary>
internal sealed class CodeTable
{
    public readonly bool Enabled;

    public readonly ulong[] Codes;

    public readonly string[] Names;

    public readonly string[] Aliases;

    /// <summary>
    /// The arrays are stored as given, without copying or length checks. The indices of the three
    /// arrays are assumed to correspond.
    /// </summary>
    public CodeTable(bool enabled, ulong[] codes, string[] names, string[] aliases)
    {
        Enabled = enabled;
        Codes = codes;
        Names = names;
        Aliases = aliases;
    }
}
