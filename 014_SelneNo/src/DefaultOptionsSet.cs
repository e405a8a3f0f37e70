/// <summary>
/// Adds nothing to ReservedKeywords beyond an empty public parameterless constructor.
/// </summary>
internal sealed class DefaultOptionsSet : ReservedKeywords
{
    public DefaultOptionsSet()
    {
    }
}
