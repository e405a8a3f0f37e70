/*
 * Builds rotated shape layouts centered on a fixed point. CreateLayout places a box of the given
 * size so its middle sits on center, applies the stored rotation and passes the transform to
 * LayoutFactory2.ezsj. CreateMetrics builds the size key from the same size and rotation.
 */
using System.Drawing;

internal sealed class RotatedLayoutFactory : SizedLayoutFactory
{
	private readonly PointF center;

	private readonly Angle rotation;

	public RotatedLayoutFactory(PointF center, Angle rotation)
	{
		this.center = center;
		this.rotation = rotation;
	}

	public override ShapeTransform2 CreateLayout(SizeF size)
	{
		ShapeTransform2 transform = new ShapeTransform2();
		transform.SetRotation(rotation);
		transform.SetWidth(UnitConverter.dpse(size.Width));
		transform.SetHeight(UnitConverter.dpse(size.Height));
		// Left and top are offset by half the size before dpse conversion, so center (100, 50)
		// with size (40, 20) gives 80 and 40.
		transform.SetLeft(UnitConverter.dpse(center.X - size.Width / 2f));
		transform.SetTop(UnitConverter.dpse(center.Y - size.Height / 2f));
		return LayoutFactory2.ezsj(new DocumentModel(), transform, (FlagSet27)2);
	}

	public override ImageSizeKey CreateMetrics(SizeF size)
	{
		return ImageSizeKey.FromSize(size, rotation);
	}
}
