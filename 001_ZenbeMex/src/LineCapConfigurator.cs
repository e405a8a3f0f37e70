/*
 * Maps a GDI+ LineCap onto a StrokeStyle end, setting the cap and an fzu marker on the start or
 * end, always at CapKind.Medium. Flat, NoAnchor, AnchorMask, Square and Round keep their cap with
 * no marker. Triangle becomes Round, and the anchor caps and Custom become Flat with a marker,
 * where SquareAnchor gets Diamond, the same as DiamondAnchor. Any other value throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Drawing.Drawing2D;

internal static class LineCapConfigurator
{
	internal static void ApplyLineCap(StrokeStyle stroke, LineCap cap, bool isStart)
	{
		switch(cap)
		{
			case LineCap.Flat:
			case LineCap.NoAnchor:
			case LineCap.AnchorMask:
				SetCap(stroke, cap, fzu.None, CapKind.Medium, isStart);
				break;
			case LineCap.SquareAnchor:
				SetCap(stroke, LineCap.Flat, fzu.Diamond, CapKind.Medium, isStart);
				break;
			case LineCap.Square:
			case LineCap.Round:
				SetCap(stroke, cap, fzu.None, CapKind.Medium, isStart);
				break;
			case LineCap.Triangle:
				SetCap(stroke, LineCap.Round, fzu.None, CapKind.Medium, isStart);
				break;
			case LineCap.DiamondAnchor:
				SetCap(stroke, LineCap.Flat, fzu.Diamond, CapKind.Medium, isStart);
				break;
			case LineCap.RoundAnchor:
				SetCap(stroke, LineCap.Flat, fzu.Oval, CapKind.Medium, isStart);
				break;
			case LineCap.ArrowAnchor:
				SetCap(stroke, LineCap.Flat, fzu.Arrow, CapKind.Medium, isStart);
				break;
			case LineCap.Custom:
				SetCap(stroke, LineCap.Flat, fzu.Custom, CapKind.Medium, isStart);
				break;
			default:
				throw new ArgumentOutOfRangeException(StringTable.cgza(1247098237));
		}
	}
	
	private static void SetCap(StrokeStyle stroke, LineCap cap, fzu marker, CapKind kind, bool isStart)
	{
		// isStart picks eiae and dslf for the start or eiaf and dslg for the end; dsle(kind) is
		// applied to the shared ends object in both cases.
		rjx ends = stroke.eiag();
		if (isStart)
		{
			//START
			stroke.eiae(cap);
			ends.dslf().emgf(marker);
		}
		else
		{
			//END
			stroke.eiaf(cap);
			ends.dslg().emgf(marker);
		}
		ends.dsle(kind);
	}
}
