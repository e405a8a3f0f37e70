/// <summary>
/// Holds a delegate and its argument array, and runs the delegate only when Produce is called,
/// handing it the same stored array on every call.
/// </summary>
internal sealed class DeferredInvocation
{
  private readonly object[] arguments;
  private readonly DeferredInvocation.ResultProducer producer;

  public DeferredInvocation(DeferredInvocation.ResultProducer producer, params object[] arguments)
  {
    this.producer = producer;
    this.arguments = arguments;
  }

  public StreamBackedSource[] Produce() => this.producer(this.arguments);

  public delegate StreamBackedSource[] ResultProducer(params object[] args);
}
