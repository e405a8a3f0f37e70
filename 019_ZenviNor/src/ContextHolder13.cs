/// <summary>
/// Holds a single ComponentSet3, created at construction and returned by every GetState call.
/// </summary>
internal sealed class ContextHolder13
{
	private ComponentSet3 _state;

	public ContextHolder13()
	{
		_state = new ComponentSet3();
	}

	public ComponentSet3 GetState() => _state;
}
