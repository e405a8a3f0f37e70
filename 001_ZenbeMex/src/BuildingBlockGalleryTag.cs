/*
 * Reports SdtType.BuildingBlockGallery and adds nothing else to NamedResourceBase.
 */
using ZenbeMex.Markup;

sealed class BuildingBlockGalleryTag : NamedResourceBase
{
    public BuildingBlockGalleryTag()
    {
    }

    internal override SdtType GetSdtType()
    {
        return SdtType.BuildingBlockGallery;
    }
}
