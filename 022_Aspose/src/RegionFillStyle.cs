/// <summary>
/// Brush item that fills a stored Region. iso converts the region to a GDI+ region, fills it with
/// the supplied brush, and disposes the GDI+ region after the call.
/// </summary>
internal sealed class RegionFillStyle : BrushItem
{
	private Aspose.PSD.Region fillRegion;

	public RegionFillStyle()
	{
	}

	public Aspose.PSD.Region Region()
	{
		return fillRegion;
	}

	public void Region(Aspose.PSD.Region value)
	{
		fillRegion = value;
	}

	protected override void iso(Aspose.PSD.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush)
	{
		using (System.Drawing.Region gdiRegion = Aspose.PSD.Extensions.RegionExtensions.ToGdiRegion(fillRegion))
		{
			graphics.FillRegion(brush, gdiRegion);
		}
	}

	protected bool IsEqualTo(RegionFillStyle other)
	{
		if (zmk(other))
		{
			return object.Equals(fillRegion, other.fillRegion);
		}
		return false;
	}

	/// <summary>
	/// Equality requires the same runtime type, a passing zmk(other) and object.Equals on the two
	/// regions, so two null regions compare equal. GetHashCode mixes the base hash with the
	/// region's hash, using 0 for a null region.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (object.ReferenceEquals(null, obj))
		{
			return false;
		}
		if (object.ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((RegionFillStyle)obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() * 397 ^ ((fillRegion != null) ? fillRegion.GetHashCode() : 0);
	}
}
