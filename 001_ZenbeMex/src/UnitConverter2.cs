/// <summary>
/// Converts a value between the AngleUnit members enpt and empx through UnitConverter, and throws
/// ArgumentOutOfRangeException for any other unit.
/// </summary>
internal static class UnitConverter2
{
	internal static double ConvertToUnits(double value, AngleUnit pc_unit, ContextOptions2 hairline)
	{
		double result;
		switch (pc_unit)
		{
		case AngleUnit.enpt:
			result = UnitConverter.dprg(value);
			break;
		case AngleUnit.empx:
			result = UnitConverter.dprh(value);
			break;
		default:
			throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076903511));
		}
		// Unless hairline is ennh, its underlying integer value multiplies the converted value, so
		// 3.5 with an enum value of 2 gives 7.
		if (hairline != ContextOptions2.ennh)
		{
			return result * (int)hairline;
		}
		return result;
	}

	internal static double ConvertUnit(double value, AngleUnit from, AngleUnit to)
	{
		// A same-unit pair returns the value unchanged. Only the enpt/empx crossings call
		// UnitConverter.
		switch (from)
		{
		case AngleUnit.enpt:
			switch (to)
			{
			case AngleUnit.enpt:
				return value;
			case AngleUnit.empx:
				return UnitConverter.dprn(value);
			default:
				throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076903462));
			}
		case AngleUnit.empx:
			switch (to)
			{
			case AngleUnit.enpt:
				return UnitConverter.dpsb(value);
			case AngleUnit.empx:
				return value;
			default:
				throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076903465));
			}
		default:
			throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076903476));
		}
	}
}
