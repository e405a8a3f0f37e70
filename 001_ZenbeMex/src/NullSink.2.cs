/// <summary>
/// Accepts every event and discards it.
/// </summary>
internal sealed class NullSink : EventSinkBase
{
    protected override void OnEvent(EventRecord record, int kind)
    {
    }
}
