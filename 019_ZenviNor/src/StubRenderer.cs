/// <summary>
/// Sealed subclass of ForwardingHandler that declares nothing and inherits everything.
/// </summary>
internal sealed class StubRenderer : ForwardingHandler
{
}
