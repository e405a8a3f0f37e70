/*
 * Reads a width and height from the float pair at GetIndex()*2 and scales them by the transform's
 * inverse scales.
 */
using SelneNo;

internal sealed class TileSizeCalculator : SizedItem
{
	protected override SelneNo.SizeF CalculateSize(int itemIndex, BoundedText text)
	{
		SelneNo.SizeF result = default(SelneNo.SizeF);
		TransformMatrix transform = base.Transform;
		// A scale of 2 halves the stored value.
		float num = 1f / MatrixUtil.GetScaleX(transform);
		float num2 = 1f / MatrixUtil.GetScaleY(transform);
		ArrayValue values = GetValues();
		result.Width = values.GetFloat(GetIndex() * 2) * num;
		result.Height = values.GetFloat(GetIndex() * 2 + 1) * num2;
		return result;
	}
}
