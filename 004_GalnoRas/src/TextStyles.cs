/// <summary>
/// Stores the export context passed in at construction.
/// </summary>
internal sealed class TextStyles
{
    private readonly ExportContext2 context;
    internal TextStyles(ExportContext2 context)
    {
        this.context = context;
    }
}
