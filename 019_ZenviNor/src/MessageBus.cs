/// <summary>
/// Global access point to one MessageSink that can be swapped at runtime. Publish, Broadcast and
/// Dispatch are forwarded to it, and each does nothing while no sink is set. HasListeners returns
/// false without a sink.
/// </summary>
internal static class MessageBus
{
	private static MessageSink bus;

	static MessageBus()
	{
	}

	public static MessageSink GetBus()
	{
		return bus;
	}

	public static void SetBus(MessageSink value)
	{
		bus = value;
	}

	public static void Publish(string message, LogLevel level)
	{
		if (GetBus() != null)
		{
			GetBus().Publish(message, level);
		}
	}

	public static void Broadcast(string message, LogLevel level)
	{
		if (GetBus() != null)
		{
			GetBus().Broadcast(message, level);
		}
	}

	public static void Dispatch(string message, LogLevel level, object[] arguments)
	{
		if (GetBus() != null)
		{
			GetBus().Dispatch(message, level, arguments);
		}
	}

	public static bool HasListeners(LogLevel level)
	{
		if (GetBus() != null)
		{
			return GetBus().IsEnabled(level);
		}
		return false;
	}
}
