/// <summary>
/// Receives published events as a sender plus PayloadEventArgs2, matching the shape of a standard
/// event-handler signature.
/// </summary>
internal interface IEventSink
{
    void Publish(object sender, PayloadEventArgs2 args);
}
