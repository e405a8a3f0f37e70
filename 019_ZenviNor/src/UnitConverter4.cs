/*
 * Supplies two kinds of scale factors for length units. GetPointsPerUnit gives the length of one
 * point expressed in the unit: 0.3528 for millimeters, 1/72 for inches, 20 for WMF units.
 * GetConversionFactor gives the multiplier that turns a value in one unit into another. It
 * measures metric units in meters and all others in inches, and bridges the two systems with
 * 39.3701 inches per meter or 0.0254 meters per inch.
 */
using ZenviNor.ImageOptions;

internal static class UnitConverter4
{
	public static double GetPointsPerUnit(UnitType unit)
	{
		if (unit == UnitType.Unitless)
		{
			return 1.0;
		}
		double factor = 1.0;
		// Units with no case in the table keep 1.0.
		GetPointsFactor(unit, out factor);
		return factor;
	}

	private static void GetPointsFactor(UnitType unit, out double factor)
	{
		factor = 1.0;
		switch (unit)
		{
		case UnitType.Parsec:
			factor = 1.1432666097733992E-20;
			break;
		case UnitType.LightYear:
			factor = 3.7288760639041275E-20;
			break;
		case UnitType.AstronomicalUnit:
			factor = 2.3581402257872846E-15;
			break;
		case UnitType.Gigameter:
			factor = 3.527777777777778E-13;
			break;
		case UnitType.Kilometer:
			factor = 3.527777777777778E-07;
			break;
		case UnitType.Meter:
			factor = 0.00035277777777777776;
			break;
		case UnitType.Centimenter:
			factor = 0.035277777777777776;
			break;
		case UnitType.Decimeter:
			factor = 0.0035277777777777772;
			break;
		case UnitType.Decameter:
			factor = 3.527777777777778E-05;
			break;
		case UnitType.Hectometer:
			factor = 3.5277777777777775E-06;
			break;
		case UnitType.Millimeter:
			factor = 0.35277777777777775;
			break;
		case UnitType.Micrometer:
			factor = 352.77777777777777;
			break;
		case UnitType.Nanometer:
			factor = 352777.77777777775;
			break;
		case UnitType.Angstrom:
			factor = 3527777.7777777775;
			break;
		case UnitType.Inch:
			factor = 0.013888888888888888;
			break;
		case UnitType.Point:
			factor = 1.0;
			break;
		case UnitType.Pixel:
			factor = 1.3333333333333333;
			break;
		case UnitType.WmfUnit:
			factor = 19.999999999999996;
			break;
		case UnitType.Mil:
			factor = 13.888888888888888;
			break;
		case UnitType.MicroInch:
			factor = 13888.888888888889;
			break;
		case UnitType.Foot:
			factor = 0.0011574074074074073;
			break;
		case UnitType.Yard:
			factor = 0.00038580246913580245;
			break;
		case UnitType.Mile:
			factor = 2.1920594837261502E-07;
			break;
		}
	}

	internal static double GetConversionFactor(UnitType from, UnitType to)
	{
		double result = 1.0;
		// A unitless target returns 1 for any source, with no scaling.
		if (to == UnitType.Unitless)
		{
			return 1.0;
		}
		if (from == to)
		{
			return 1.0;
		}
		bool fromMetric;
		double fromFactor;
		// A source with no case, such as Unitless, falls to the defaults and is treated as one
		// inch.
		GetBaseFactor(from, out fromMetric, out fromFactor);
		bool toMetric;
		double toFactor;
		GetBaseFactor(to, out toMetric, out toFactor);
		if (fromMetric && !toMetric)
		{
			// Example: Kilometer to Foot gives 1000 * 39.3701 / 12, about 3280.84 feet per
			// kilometer.
			result = fromFactor * 39.3701 / toFactor;
		}
		else if (!fromMetric && toMetric)
		{
			// Example: Inch to Centimenter gives 1 * 0.0254 / 0.01 = 2.54.
			result = fromFactor * 0.0254 / toFactor;
		}
		else
		{
			// Example: Foot to Inch gives 12 / 1 = 12; Kilometer to Meter gives 1000.
			result = fromFactor / toFactor;
		}
		return result;
	}

	private static void GetBaseFactor(UnitType unit, out bool isMetric, out double factor)
	{
		isMetric = false;
		factor = 1.0;
		switch (unit)
		{
		case UnitType.Parsec:
			factor = 3.0857E+16;
			isMetric = true;
			break;
		case UnitType.LightYear:
			factor = 9.4607E+15;
			isMetric = true;
			break;
		case UnitType.AstronomicalUnit:
			factor = 149600000000.0;
			isMetric = true;
			break;
		case UnitType.Gigameter:
			factor = 1000000000.0;
			isMetric = true;
			break;
		case UnitType.Kilometer:
			factor = 1000.0;
			isMetric = true;
			break;
		case UnitType.Decameter:
			isMetric = true;
			factor = 10.0;
			break;
		case UnitType.Hectometer:
			isMetric = true;
			factor = 100.0;
			break;
		case UnitType.Meter:
			isMetric = true;
			factor = 1.0;
			break;
		case UnitType.Centimenter:
			isMetric = true;
			factor = 0.01;
			break;
		case UnitType.Decimeter:
			isMetric = true;
			factor = 0.1;
			break;
		case UnitType.Millimeter:
			isMetric = true;
			factor = 0.001;
			break;
		case UnitType.Micrometer:
			isMetric = true;
			factor = 0.000001;
			break;
		case UnitType.Nanometer:
			isMetric = true;
			factor = 1E-09;
			break;
		case UnitType.Angstrom:
			isMetric = true;
			factor = 1E-10;
			break;
		case UnitType.Inch:
			factor = 1.0;
			break;
		case UnitType.Point:
			// A point is 1/72 inch, a pixel is 1/96 inch, and a WMF unit is 1/1440 inch.
			factor = 0.013888888888888888;
			break;
		case UnitType.Pixel:
			factor = 0.010416666666666666;
			break;
		case UnitType.WmfUnit:
			factor = 0.0006944444444444445;
			break;
		case UnitType.MicroInch:
			factor = 0.000001;
			break;
		case UnitType.Mil:
			factor = 0.001;
			break;
		case UnitType.Foot:
			factor = 12.0;
			break;
		case UnitType.Yard:
			factor = 36.0;
			break;
		case UnitType.Mile:
			factor = 63360.0;
			break;
		}
	}
}
