/*
 * Equality key for a raster effect that adds a floating-point bounds rectangle; two keys are equal
 * only when their runtime types match exactly and EqualsCore agrees.
 */
using Aspose.PSD;

internal sealed partial class BoundsKey : RasterEffectBase
{
	private RectangleF bounds;

	public BoundsKey()
	{
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if ((object)this == obj)
		{
			return true;
		}

		if (obj.GetType() != GetType())
		{
			return false;
		}

		return EqualsCore((BoundsKey)obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() * 397 ^ bounds.GetHashCode();
	}
}
