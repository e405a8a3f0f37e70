/// <summary>
/// Base for value providers: every point is enabled and Reset does nothing unless overridden.
/// </summary>
internal abstract class ValueProvider
{
	public virtual bool IsEnabled(int point)
	{
		return true;
	}

	public virtual void Reset()
	{
	}

	public abstract object GetValue(int targetCount);
}
