/// <summary>
/// Adds nothing to DefaultFileFilters except a public parameterless constructor.
/// </summary>
internal sealed class DefaultLoadOptions : DefaultFileFilters
{
    public DefaultLoadOptions() {
    }
}
