/// <summary>
/// Field-only record of a name, a required flag and a CellFormat reference.
/// </summary>
internal sealed class Step
{
    internal string Name;

    internal bool IsRequired;

    internal CellFormat Format;
}
