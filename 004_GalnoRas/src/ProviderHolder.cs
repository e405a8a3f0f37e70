/// <summary>
/// Keeps the ExportContext2 given at construction in a read-only field.
/// </summary>
internal sealed class ProviderHolder
{
    private readonly ExportContext2 context;

    internal ProviderHolder(ExportContext2 context)
    {
        this.context = context;
    }
}
