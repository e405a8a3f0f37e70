using Aspose.Diagram;

/// <summary>
/// Factors assume 96 pixels per inch: 1 cm gives about 37.795 pixels, 1 ft 1152.
/// </summary>
internal static class UnitConverter3
{
	internal static double ToPixels(MeasureConst a, double b)
	{
		// int.MinValue is treated as inches before the switch; unknown units come back unchanged.
		if ((int)a == int.MinValue)
		{
			return b * 96.00001209449;
		}
		switch (a)
		{
		case MeasureConst.C:
			return b * 17.077;
		case MeasureConst.CM:
			return b * 37.795275590551;
		case MeasureConst.D:
			return b * 1.421348031496;
		case MeasureConst.DT:
		case MeasureConst.DP:
		case MeasureConst.DL:
		case MeasureConst.IN:
			return b * 96.00001209449;
		case MeasureConst.FT:
			return b * 1152.0001451339;
		case MeasureConst.KM:
			return b * 3779528.0352161;
		case MeasureConst.M:
			return b * 3779.5280352161;
		case MeasureConst.MI:
			return b * 6082560.7663069;
		case MeasureConst.MM:
			return b * 3.7795280352161;
		case MeasureConst.NM:
			return b * 6999773.225489;
		case MeasureConst.P:
			return b * 16.00000200315;
		case MeasureConst.PT:
			return b * 1.3333343412075;
		case MeasureConst.YD:
			return b * 3456.0004354016;
		default:
			return b;
		}
	}

	internal static double InchesToPixels(MeasureConst A_0, double A_1)
	{
		return A_1 * 96.00001209449;
	}
}
