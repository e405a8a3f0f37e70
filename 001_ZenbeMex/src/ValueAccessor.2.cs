/// <summary>
/// Abstract named get and set operations plus a format attempt; Reset, Apply and IsSupported throw
/// InvalidOperationException unless a subclass overrides them.
/// </summary>
internal abstract class ValueAccessor
{
	public abstract void SetValue(string name, object value);

	public abstract string TryFormat(object value, out bool handled);

	public abstract object GetValue(string name);

	internal virtual void Reset()
	{
		throw new System.InvalidOperationException();
	}

	internal virtual void Apply(object value)
	{
		throw new System.InvalidOperationException();
	}

	internal virtual bool IsSupported(object value)
	{
		throw new System.InvalidOperationException();
	}
}
