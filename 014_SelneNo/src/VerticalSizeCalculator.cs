/// <summary>
/// Gives a character's size as the lookup value divided by the transform's y scale. It is stored as
/// a height when that scale equals M22, and as a width otherwise.
/// </summary>
internal sealed class VerticalSizeCalculator : ImageLayoutBase
{
	protected sealed override SelneNo.SizeF CalculateSize(int index, SizeContext context)
	{
		SelneNo.SizeF result;
		result = new SelneNo.SizeF();
		var scale = TransformHelper.GetScaleY(this.Transform);
		var inverseScale = 1F / scale;
		var size = this.GetFormatLookup().GetValue(index) * inverseScale;
		if (scale == this.Transform.M22)
		{
			result.Height = size;
		}
		else
		{
			result.Width = size;
		}

		return result;
	}
}
