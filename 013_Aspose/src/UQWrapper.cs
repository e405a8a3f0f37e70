/// <summary>
/// Wraps another entry store, handing it unchanged to the base constructor.
/// </summary>
internal sealed class UQWrapper : IEntryStore
{
    internal UQWrapper(IEntryStore inner) : base(inner)
    {
    }
}
