/// <summary>
/// Holds one ObjectCollection2, a new one set by the constructor through the setter overload; the
/// getter returns whatever was last set.
/// </summary>
internal sealed class ContextHolder14
{
	private ObjectCollection2 context;

	public ContextHolder14()
	{
		Context(new ObjectCollection2());
	}

	public ObjectCollection2 Context()
	{
		return context;
	}

	public void Context(ObjectCollection2 a)
	{
		context = a;
	}
}
