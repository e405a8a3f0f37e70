/// <summary>
/// Adds nothing to BuilderBase except an explicit public parameterless constructor.
/// </summary>
internal sealed class ExtensionPlaceholder : BuilderBase
{
    public ExtensionPlaceholder()
    {
    }
}
