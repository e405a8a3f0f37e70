/// <summary>
/// Every method has an empty body, so a call with any argument, null included, has no effect.
/// </summary>
internal static class NoOpSink
{
	public static void DiscardValue(string value)
	{
	}

	public static void DiscardValue(object value)
	{
	}

	public static void DiscardMessage(string message)
	{
	}

	public static void DiscardMessage(object message)
	{
	}

	public static void DiscardValue()
	{
	}

	public static void DiscardMessage()
	{
	}

	public static void DoNothing()
	{
	}
}
