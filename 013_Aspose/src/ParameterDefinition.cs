/// <summary>
/// Holds a name paired with a ParameterValue, both read and written through plain properties marked
/// Exposed; the class carries a Codec attribute with MarkerKind.Fields.
/// </summary>
[Codec(MarkerKind.Fields)]
internal sealed class ParameterDefinition : ParameterBase
{
    private string name;
    private ParameterValue value;

    public ParameterDefinition()
    {
    }

    [Exposed]
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    [Exposed]
    public ParameterValue Value
    {
        get
        {
            return this.value;
        }
        set
        {
            this.value = value;
        }
    }
}
