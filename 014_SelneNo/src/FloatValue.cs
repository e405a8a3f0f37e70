/*
 * Wraps one float as a primitive item of kind Float and formats it with the culture from
 * SizedStyleKey.
 */
#pragma warning disable
using System.Globalization;

sealed class FloatValue : ItemBase
	{
	private readonly float value;

	public FloatValue(float value) : base(PrimitiveKind.Float)
		{
		this.value = value;
		}

	public float GetValue()
		{
		return value;
		}

	public override string ToString()
		{
		CultureInfo culture = SizedStyleKey.Culture;
		// The format string is decoded on every ToString call.
		string format = StringDecoder.DecodeString(312638303);
		return string.Format(culture, format, GetValue());
		}
	}
