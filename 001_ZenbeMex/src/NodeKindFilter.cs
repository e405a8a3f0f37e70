/*
 * Image renderer that accepts only six raster color codes, whatever the flag, and rejects every
 * geometry kind. Construction is passed straight to the base.
 */
using System.Drawing;

internal sealed class NodeKindFilter : ImageRenderer2
{
	public NodeKindFilter(GeometryBounds bounds, Size size, IChainable next)
		: base(bounds, size, next)
	{
	}

	public override bool ConfigureFormat(ColorCode code, bool flag)
	{
		switch (code)
		{
		case ColorCode.SourceErase:
		case ColorCode.DestinationInvert:
		case ColorCode.SourceInvert:
		case ColorCode.SourceAnd:
		case ColorCode.MergePaint:
		case ColorCode.SourcePaint:
			return true;
		default:
			return false;
		}
	}

	public override bool ConfigureOptions(GeometryKind kind)
	{
		return false;
	}
}
