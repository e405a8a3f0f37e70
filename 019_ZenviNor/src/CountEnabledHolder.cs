/// <summary>
/// Holds a count and an optional enabled flag.
/// </summary>
internal sealed class CountEnabledHolder : ComponentBase2
{
	private int count;

	private bool? enabled;

	/// <summary>
	/// Gets the count.
	/// </summary>
	public int GetCount()
	{
		return count;
	}

	/// <summary>
	/// Sets the count.
	/// </summary>
	public void SetCount(int value)
	{
		count = value;
	}

	/// <summary>
	/// Gets the enabled flag.
	/// </summary>
	public bool? GetEnabled()
	{
		return enabled;
	}

	/// <summary>
	/// Sets the enabled flag.
	/// </summary>
	public void SetEnabled(bool? value)
	{
		enabled = value;
	}

	private object GetCountBoxed()
	{
		return GetCount();
	}

	private void SetCountBoxed(object value)
	{
		// Unboxing a null or non-int value throws.
		SetCount((int)value);
	}

	private object GetEnabledBoxed()
	{
		return GetEnabled();
	}

	private void SetEnabledBoxed(object value)
	{
		// A null value is allowed and clears the flag.
		SetEnabled((bool?)value);
	}
}
