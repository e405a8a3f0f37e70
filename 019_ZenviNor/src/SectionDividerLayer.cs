using ZenviNor;

/// <summary>
/// Represents the layer that closes a layer group.
/// </summary>
[qcc]
internal sealed class SectionDividerLayer : RasterSource
{
	internal SectionDividerLayer(ImageSourceData source, IColorPalette palette)
	{
		attv(source);
		aiec(palette);
	}

	/// <inheritdoc/>
	public override bool IsVisible
	{
		get
		{
			// Visibility follows the group that this layer closes.
			qdn group = GetGroupLayer();
			bool isVisible = group == null || group.attn();
			return isVisible;
		}
	}

	/// <summary>
	/// Gets the group layer that this layer closes.
	/// </summary>
	/// <returns>The group layer, or <c>null</c> if it can't be found.</returns>
	public qdn GetGroupLayer()
	{
		adm image = aiea() as adm;
		qdn group;
		if (image == null)
		{
			group = null;
		}
		else
		{
			int[] indexes = new azq(image).ainv(this);
			// The second returned index is the group's position, and a negative value means no
			// group was found.
			int groupIndex = indexes[1];
			if (groupIndex < 0)
			{
				group = null;
			}
			else
			{
				group = (qdn)image.aebo()[groupIndex];
			}
		}
		return group;
	}

	internal static SectionDividerLayer Create(ImageSourceData source, IColorPalette palette)
	{
		SectionDividerLayer layer = new SectionDividerLayer(source, palette);
		// The divider is given two resources: a name and a bounding section divider marker.
		ImageResource[] resources = new ImageResource[2];
		resources[0] = new wxd(ResourceStrings.ytj(1778608060));
		resources[1] = new esg(wob.BoundingSectionDivider, spm.None);
		layer.atsa(resources);
		layer.atsc(ResourceStrings.ytj(1778608060));
		layer.attd(beb.PhotoshopFiveOrLater | beb.PixelDataIrrelevant);
		layer.atsz(255);
		layer.__n491e7dd63e5dd94e5a09276c(rej.Normal);
		return layer;
	}
}
