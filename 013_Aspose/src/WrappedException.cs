/// <summary>
/// FatalException subtype whose three constructors only pass their arguments to the base.
/// </summary>
internal class WrappedException : FatalException
{
	public WrappedException()
	{
	}

	public WrappedException(string message)
		: base(message)
	{
	}

	public WrappedException(string message, System.Exception innerException)
		: base(message, innerException)
	{
	}
}
