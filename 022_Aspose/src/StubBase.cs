/// <summary>
/// Command node subclass that adds no members beyond CommandNodeBase.
/// </summary>
internal sealed class StubBase : CommandNodeBase
{
}
