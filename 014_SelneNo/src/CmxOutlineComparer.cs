/*
 * Compares CMX outlines by value for use in hashed collections. Color comparison and hashing both
 * go to one CmxColorComparer, so Equals and GetHashCode agree.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxOutlineComparer : IEqualityComparer<CmxOutline>
{
	private readonly CmxColorComparer colorComparer = new CmxColorComparer();

	public bool Equals(CmxOutline x, CmxOutline y)
	{
		if (x == null && y == null)
		{
			return true;
		}
		if (x == null || y == null)
		{
			return false;
		}
		// Float and double fields use Equals rather than ==, so two NaN values count as equal,
		// matching their equal hash codes.
		return x.LineType == y.LineType && x.CapsType == y.CapsType && x.JoinType == y.JoinType
			&& x.LineWidth.Equals(y.LineWidth) && x.Stretch.Equals(y.Stretch) && x.Angle.Equals(y.Angle)
			&& colorComparer.Equals(x.Color, y.Color) && object.Equals(x.Stroke, y.Stroke);
	}

	public int GetHashCode(CmxOutline outline)
	{
		// Each field is folded in by XOR and then multiplied by 397; a null color or stroke
		// contributes 0.
		int num = (((byte)outline.LineType * 397 ^ (int)outline.CapsType) * 397 ^ (int)outline.JoinType) * 397;
		float lineWidth = outline.LineWidth;
		int num3 = (num ^ lineWidth.GetHashCode()) * 397;
		float stretch = outline.Stretch;
		int num4 = (num3 ^ stretch.GetHashCode()) * 397;
		double angle = outline.Angle;
		int num5 = (num4 ^ angle.GetHashCode()) * 397;
		int colorHash = (outline.Color == null) ? 0 : colorComparer.GetHashCode(outline.Color);
		return (num5 ^ colorHash) * 397 ^ ((outline.Stroke == null) ? 0 : outline.Stroke.GetHashCode());
	}
}
