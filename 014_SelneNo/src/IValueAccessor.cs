/// <summary>
/// Accessor exposing a value as long or int arrays, as a raw or boxed object, and as a decimal or
/// long, with setters that optionally take a bool flag.
/// </summary>
internal interface IValueAccessor
{
	long[] LongValues();

	long[] LongTable();

	int[] IntValues();

	object RawValue();

	object BoxedValue();

	void SetDecimal(decimal value);

	void SetLong(long value);

	void SetLong(long value, bool flag);

	void SetDecimal(decimal value, bool flag);

	decimal GetDecimal();

	long GetLong();
}
