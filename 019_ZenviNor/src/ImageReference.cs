/*
 * Stores an optional image as an index into the image list of the owning node's parent. GetImage
 * looks the index up on each call and returns null when it is unset. SetImage checks the image
 * before it stores the index, and null clears it.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;

internal sealed class ImageReference : ExtraProperties
{
	private int? imageIndex;

	public ImageGlb GetImage()
	{
		if (!imageIndex.HasValue)
		{
			return null;
		}
		return ((Node)(object)base._Owner).LogicalParent.LogicalImages[imageIndex.Value];
	}

	public void SetImage(ImageGlb value)
	{
		if (value != null)
		{
			ArgumentGuard.allo((LogicalChildOfRoot)(object)base._Owner, (LogicalChildOfRoot)value, ResourceStrings2.GetString(-923334613));
			ArgumentGuard.alll(value.Content.IsDds, ResourceStrings2.GetString(-923334613), string.Empty);
		}
		imageIndex = value?.LogicalIndex;
	}

	internal override void WriteProperties(ValueWriter5 serializer)
	{
		base.WriteProperties(serializer);
		JsonSerializable.fvoo(serializer, ResourceStrings2.GetString(-923338393), imageIndex, default(int?));
	}
}
