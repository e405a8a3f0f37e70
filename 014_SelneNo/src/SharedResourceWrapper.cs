/// <summary>
/// Wraps a value and converts it once, at construction, through CssLength.FromCssValue; the private
/// constructor makes Wrap the only way to create one.
/// </summary>
internal sealed class SharedResourceWrapper: ValueNodeBase
{
	private SizedStyleKey value;

	private SharedResourceWrapper(ValueBase source): base(source)
	{
		value = CssLength.FromCssValue((UnsupportedDataReader)(object)source);
	}

	internal static SharedResourceWrapper Wrap(ValueBase source)
	{
		SharedResourceWrapper wrapper = new SharedResourceWrapper(source);
		return wrapper;
	}

	public SizedStyleKey GetWrappedValue()
	{
		return value;
	}
}
