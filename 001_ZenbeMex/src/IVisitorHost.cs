/// <summary>
/// Contract for registering and unregistering IEventSink instances.
/// </summary>
internal interface IVisitorHost
{
  void AddSink(IEventSink sink);

  void RemoveSink(IEventSink sink);
}
