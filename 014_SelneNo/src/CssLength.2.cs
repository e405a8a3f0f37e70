/*
 * Holds a measure value plus two flags for the auto and none keywords, and builds lengths from
 * parsed values. The Create overloads turn a measure, a coded value or one of the shared keyword
 * records into a length. ToString prints the keyword text instead of the number when a flag is
 * set.
 */
using Aspose.Css.Model.Type;

internal sealed class CssLength : CssMeasure
{
	/// <summary>
	/// At most one flag is ever set, and only by Auto or None; the constructor leaves both false.
	/// </summary>
	private bool isAuto;
	private bool isNone;

	public CssLength(float value, CssUnitType unit)
		: base(value, unit)
	{
	}

	public bool IsAuto()
	{
		return isAuto;
	}

	public bool IsNone()
	{
		return isNone;
	}

	public override string ToString()
	{
		if (IsAuto())
		{
			return StringTable.GetString(1522926965);
		}
		if (IsNone())
		{
			return StringTable.GetString(1522926715);
		}
		return base.ToString();
	}

	/// <summary>
	/// Auto and None carry a zero value with unit Number, so code that reads GetValue without
	/// checking the flags sees 0.
	/// </summary>
	internal static CssLength Auto()
	{
		return new CssLength(0f, CssUnitType.Number) { isAuto = true };
	}

	internal static CssLength None()
	{
		return new CssLength(0f, CssUnitType.Number) { isNone = true };
	}

	internal static CssLength Create(CssMeasure measure)
	{
		return new CssLength(measure.GetValue(), measure.GetUnit());
	}

	/// <summary>
	/// Maps the value's type code to a unit and reads the float slot of the same number. An unknown
	/// code falls back to a plain number from slot 1.
	/// </summary>
	internal static CssLength Create(ColorData value)
	{
		switch (value.GetCode2())
		{
			case 2:
				return new CssLength(value.GetFloat(2), CssUnitType.Percent);
			case 3:
				return new CssLength(value.GetFloat(3), CssUnitType.Ems);
			case 4:
				return new CssLength(value.GetFloat(4), CssUnitType.Exs);
			case 5:
				return new CssLength(value.GetFloat(5), CssUnitType.Px);
			case 6:
				return new CssLength(value.GetFloat(6), CssUnitType.Cm);
			case 7:
				return new CssLength(value.GetFloat(7), CssUnitType.Mm);
			case 8:
				return new CssLength(value.GetFloat(8), CssUnitType.In);
			case 9:
				return new CssLength(value.GetFloat(9), CssUnitType.Pt);
			case 10:
				return new CssLength(value.GetFloat(10), CssUnitType.Pc);
			case 11:
				return new CssLength(value.GetFloat(11), CssUnitType.Deg);
			case 12:
				return new CssLength(value.GetFloat(12), CssUnitType.Rad);
			case 13:
				return new CssLength(value.GetFloat(13), CssUnitType.Grad);
			case 14:
				return new CssLength(value.GetFloat(14), CssUnitType.Ms);
			case 15:
				return new CssLength(value.GetFloat(15), CssUnitType.S);
			case 16:
				return new CssLength(value.GetFloat(16), CssUnitType.Hz);
			case 17:
				return new CssLength(value.GetFloat(17), CssUnitType.Khz);
			// Codes 18 to 27 have no case and reach the default branch, as does any code above 30.
			case 28:
				return new CssLength(value.GetFloat(28), CssUnitType.Dpi);
			case 29:
				return new CssLength(value.GetFloat(29), CssUnitType.Dpcm);
			case 30:
				return new CssLength(value.GetFloat(30), CssUnitType.Dppx);
			default:
				return new CssLength(value.GetFloat(1), CssUnitType.Number);
		}
	}

	internal static CssLength Create(ValueCodeBase value)
	{
		// Code 23 is checked against the shared Auto, Infinite and None records by reference, so
		// an equal but separate instance does not match. A code-23 record that is none of the
		// three goes on to the ColorData path.
		TypedRecord record = (TypedRecord)value;
		if (record.GetCode2() == 23)
		{
			if (ReferenceEquals(CssValues.CssValueSet.Auto, record))
			{
				return Auto();
			}
			if (ReferenceEquals(CssValues.CssValueSet.Infinite, record))
			{
				// Infinite becomes a plain number of positive infinity, with neither flag set.
				return new CssLength(float.PositiveInfinity, CssUnitType.Number);
			}
			if (ReferenceEquals(CssValues.CssValueSet.None, record))
			{
				return None();
			}
		}
		return Create((ColorData)value);
	}
}
