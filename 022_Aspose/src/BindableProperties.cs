/*
 * Holds an optional list of doubles and an optional count. It exposes both through two
 * BindingDescriptor entries added to the inherited adhe list, so generic code can read and write
 * them as objects.
 */
using System.Collections.Generic;

internal sealed class BindableProperties : SettingsBase
{
	private List<double> values;

	private int? count;

	public BindableProperties()
	{
		// Each descriptor pairs a boxing getter, a casting setter, the value type and a two-string
		// name array. The setter's cast throws InvalidCastException for a value of another type,
		// while null clears the field.
		adhe.Add(new BindingDescriptor(new Provider<object>(GetValuesObject), delegate(object value)
		{
			SetValues((List<double>)value);
		}, typeof(List<double>), new string[2] { StringTable.DecodeString(2109649717), string.Empty }));
		adhe.Add(new BindingDescriptor(new Provider<object>(GetCountObject), delegate(object value)
		{
			SetCount((int?)value);
		}, typeof(int?), new string[2] { StringTable.DecodeString(2109649702), StringTable.DecodeString(2109497394) }));
	}

	public List<double> GetValues()
	{
		return values;
	}

	public void SetValues(List<double> value)
	{
		values = value;
	}

	public int? GetCount()
	{
		return count;
	}

	public void SetCount(int? value)
	{
		count = value;
	}

	private object GetValuesObject()
	{
		return GetValues();
	}

	private void SetValuesObject(object value)
	{
		SetValues((List<double>)value);
	}

	private object GetCountObject()
	{
		return GetCount();
	}

	private void SetCountObject(object value)
	{
		SetCount((int?)value);
	}
}
