/*
 * Exposes a label, a count and a target through typed getters and setters. Each one is also
 * registered in Bindings as a descriptor with an object getter, an object setter, its value type
 * and two names, so all three can be read and written generically.
 */
using Aspose.PSD;

internal sealed class PropertyBindings5 : SettingsBase
{
	private string label;
	private int count;
	private BindingTarget target;
	public PropertyBindings5()
	{
		// Each getter is a lambda over this instance, so it reads the field's value when it is
		// called, not when it is registered.
		this.Bindings.Add(new BindingDescriptor(() => this.GetLabelValue(), new System.Action<object>(this.SetLabelValue), typeof(string), new string[] { StringTable.DecodeString(2109505418), StringTable.DecodeString(2109500516) }));
		this.Bindings.Add(new BindingDescriptor(() => this.GetCountValue(), new System.Action<object>(this.SetCountValue), typeof(int), new string[] { StringTable.DecodeString(2109503703), StringTable.DecodeString(2109652018) }));
		this.Bindings.Add(new BindingDescriptor(() => this.GetTargetValue(), new System.Action<object>(this.SetTargetValue), typeof(BindingTarget), new string[] { StringTable.DecodeString(2109654903), StringTable.DecodeString(2109652026) }));
	}
	public string GetLabel()
	{
		return this.label;
	}
	public void SetLabel(string value)
	{
		this.label = value;
	}
	public int GetCount()
	{
		return this.count;
	}
	public void SetCount(int value)
	{
		this.count = value;
	}
	public BindingTarget GetTarget()
	{
		return this.target;
	}
	public void SetTarget(BindingTarget value)
	{
		this.target = value;
	}
	private object GetLabelValue()
	{
		return this.GetLabel();
	}
	private void SetLabelValue(object value)
	{
		this.SetLabel((string)value);
	}
	private object GetCountValue()
	{
		return this.GetCount();
	}
	private void SetCountValue(object value)
	{
		// Unboxes to int, so a boxed value of any other type, such as a long, throws
		// InvalidCastException.
		this.SetCount((int)value);
	}
	private object GetTargetValue()
	{
		return this.GetTarget();
	}
	private void SetTargetValue(object value)
	{
		this.SetTarget((BindingTarget)value);
	}
}
