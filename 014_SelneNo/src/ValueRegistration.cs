/*
 * Stores one T0 value and registers it in the inherited entries as a boxed getter and a casting
 * setter under two string-table names.
 */
using System;

internal sealed class ValueRegistration<T0> : PropertyContainer
{
	private T0 storedValue;

	public ValueRegistration()
	{
		entries.Add(new ActionBinding(new ValueFactory<object>(() => { return (object)GetValue(); }), new Action<object>(SetBoxedValue), typeof(T0), new string[] { StringTable.GetString(1522730249), StringTable.GetString(1522932355) }));
	}

	public T0 GetValue()
	{
		return storedValue;
	}

	public void SetValue(T0 value)
	{
		storedValue = value;
	}

	private void SetBoxedValue(object value)
	{
		SetValue((T0)value);
	}
}
