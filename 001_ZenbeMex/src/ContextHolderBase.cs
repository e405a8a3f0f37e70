/// <summary>
/// Abstract base that stores the context given to its constructor and returns it unchanged from
/// GetContext.
/// </summary>
internal abstract class ContextHolderBase
{
	private readonly wuw context;

	protected ContextHolderBase(wuw d)
	{
		context = d;
	}

	protected static void LogMessage(string d)
	{
	}

	protected wuw GetContext()
	{
		return context;
	}
}
