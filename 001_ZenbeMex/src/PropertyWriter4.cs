/*
 * Writes named values through an ElementWriter4, turning bools into one of two table strings and
 * ColorValue into text via NumericConverter.czrn, and can skip values that equal a default.
 */
using ZenbeMex;

internal sealed class PropertyWriter4
{
	private readonly ElementWriter4 writer;

	internal PropertyWriter4(ElementWriter4 elementWriter)
	{
		writer = elementWriter;
	}

	internal void WriteObjectIfDifferent(string name, object value, object defaultValue)
	{
		// Null is never written, and Equals compares by runtime type, so a boxed int 0 differs
		// from a boxed 0L default.
		if (value != null && !value.Equals(defaultValue))
		{
			WriteObject(name, value);
		}
	}

	internal void WriteObject(string name, object value)
	{
		if (value is bool)
		{
			writer.eycp(name, ((bool)value) ? StringTable.cgza(1247024145) : StringTable.cgza(1247024241));
		}
		else if (value is ColorValue)
		{
			writer.eycp(name, NumericConverter.czrn((ColorValue)value));
		}
		else
		{
			writer.eycn(name, value);
		}
	}

	internal void WriteFlagIfDifferent(string name, bool value, bool defaultValue)
	{
		if (value != defaultValue)
		{
			writer.brdp(name, value ? StringTable.cgza(1247024145) : StringTable.cgza(1247024241));
		}
	}
}
