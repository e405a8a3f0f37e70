/// <summary>
/// Adds no members to ForwardingHandler, so all its behavior is inherited.
/// </summary>
internal sealed class ProcessorStub : ForwardingHandler
{
}
