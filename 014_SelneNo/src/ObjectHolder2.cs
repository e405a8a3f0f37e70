/// <summary>
/// Stores a single object as the binding value and returns it unchanged from GetValue.
/// </summary>
internal sealed class ObjectHolder2 : BindingBase
{
	private object value;

	public ObjectHolder2()
	{
	}

	public override object GetValue()
	{
		return value;
	}

	public override void SetValue(object newValue)
	{
		value = newValue;
	}
}
