/// <summary>
/// Holds a Context5 set once by the constructor through the private SetContext, and a ContextHandle
/// that callers may replace at any time through SetHandle.
/// </summary>
internal class ContextHolder
{
	private Context5 context;
	private ContextHandle handle;

	internal ContextHolder(Context5 value)
	{
		SetContext(value);
	}

	internal Context5 GetContext()
	{
		return context;
	}

	private void SetContext(Context5 value)
	{
		context = value;
	}

	internal ContextHandle GetHandle()
	{
		return handle;
	}

	internal void SetHandle(ContextHandle value)
	{
		handle = value;
	}
}
