/// <summary>
/// Holds a payload object, a DocumentFormat and a label, all fixed by the constructor and returned
/// unchanged by the three accessors. Nothing is validated, so null arguments come back as given.
/// </summary>
internal sealed class ResourceEntry2 : IPayloadItem
{
    [System.Runtime.CompilerServices.SpecialName]
    public object Payload()
    {
        return payload;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public DocumentFormat __n4efeedc65081989b5f8a97e1()
    {
        return format;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Label()
    {
        return label;
    }

    private readonly object payload;
    private readonly DocumentFormat format;
    private readonly string label;
    public ResourceEntry2(object payload, DocumentFormat format, string label)
    {
        this.payload = payload;
        this.format = format;
        this.label = label;
    }
}
