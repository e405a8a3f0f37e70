/// <summary>
/// Reports completion and handles results through a given message sink.
/// </summary>
internal interface IResultHandler
{
	bool IsComplete();

	void Handle(IMessageSink bmly);
}
