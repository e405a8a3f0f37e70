using System;
using Aspose.Css.Model.Type;

internal sealed class BaselineShiftConverter : EnumConverterBase<BaselineShift>
{
	public BaselineShiftConverter()
	{
	}

	/// <summary>
	/// Serializes enum value to string.
	/// </summary>
	/// <param name="value">Enum value being serialized.</param>
	/// <returns>Serialized enum value.</returns>
	public override string ToString(BaselineShift value)
	{
		string result;
		// Any other enum value throws. ToString and TryParse use the same three strings, so output
		// parses back.
		switch (value)
		{
			case BaselineShift.Baseline:
				result = StringTable.GetString(1522928260);
				break;
			case BaselineShift.Sub:
				result = StringTable.GetString(1522927469);
				break;
			case BaselineShift.Super:
				result = StringTable.GetString(1522927447);
				break;
			default:
				throw new ArgumentException("Inappropriate cast. Use short string constants");
		}

		return result;
	}

	/// <summary>
	/// Deserializes string value to enum.
	/// </summary>
	/// <param name="text">String representation of enum value.</param>
	/// <param name="value">Enum value.</param>
	/// <returns>True if parsed successfully, false otherwise.</returns>
	public override bool TryParse(string text, out BaselineShift value)
	{
		// Input is lower-cased first, so matching ignores case. Text matching none of the three
		// strings throws ArgumentException.
		var lowered = text.ToLower();
		if (lowered == StringTable.GetString(1522928260))
		{
			value = BaselineShift.Baseline;
			return true;
		}

		if (lowered == StringTable.GetString(1522927469))
		{
			value = BaselineShift.Sub;
			return true;
		}

		if (lowered == StringTable.GetString(1522927447))
		{
			value = BaselineShift.Super;
			return true;
		}

		throw new ArgumentException("Invalid string. Use short string constants");
	}
}
