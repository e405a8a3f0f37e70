/// <summary>
/// Style source that returns a new DefaultStyle instance on every GetStyle call.
/// </summary>
internal sealed class DefaultFactory4 : IStyleSource
{
    public ILabeled2 GetStyle() => new DefaultStyle();
}
