/*
 * Converts angles between degrees and radians by multiplying by a fixed factor; both methods are
 * pure and keep no state.
 */
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.System.IO;
using ZenviNor.System.Reflection;
using ZenviNor.System.Drawing;
using ZenviNor.Extensions;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal static class AngleConversion
{
	public static double DegreesToRadians(double degrees)
	{
		// The factor is pi divided by 180, so 180 degrees gives about 3.14159; the reverse factor
		// is 180 divided by pi.
		double factor = 0.017453292519943295;
		double value = degrees;
		return factor * value;
	}

	public static double RadiansToDegrees(double radians)
	{
		double factor = 57.29577951308232;
		double value = radians;
		return factor * value;
	}
}
