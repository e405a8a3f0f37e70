/*
 * Content control variant whose only behavior is reporting BuildingBlockGallery.
 */
using ZenbeMex.Markup;
internal sealed class GalleryContentControl : azv
{
	internal override SdtType SdtKind()
	{
		return SdtType.BuildingBlockGallery;
	}
}
