/// <summary>
/// Base of the serializable parameter types; <see cref="ToText"/> gives the text a parameter is shown as.
/// </summary>
internal abstract class ParameterBase
{
    protected ParameterBase()
    {
    }

    public virtual string ToText()
    {
        return this.ToString();
    }
}
