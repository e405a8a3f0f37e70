/// <summary>
/// Callback contract that receives a sender and a name; IVisitorHost adds and removes these sinks.
/// </summary>
internal interface IEventSink
{
  void OnEvent(object sender, string name);
}
