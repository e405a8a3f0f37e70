/// <summary>
/// Implements ITagProvider with only an empty constructor and no state.
/// </summary>
internal sealed class DefaultHandler5 : ITagProvider
{
    public DefaultHandler5() { }
}
