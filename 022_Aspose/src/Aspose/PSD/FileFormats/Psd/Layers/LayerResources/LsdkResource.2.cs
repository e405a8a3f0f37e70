namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents Layer SectionDividerResource.
    /// </summary>
    public class LsdkResource : BaseLayerSectionResource
    {
        /// <summary>
        /// Tool key
        /// </summary>
        public const int TypeToolKey = 0x6C73646B; // 'lsdk'
        /// <summary>
        /// Initializes a new instance of the <see cref="LsdkResource"/> class.
        /// </summary>
        public LsdkResource() : this(LayerSectionType.SectionDivider, LayerSectionSubtype.NotUsed)
        {
        }

        /// <summary>
        /// The key is passed to the base constructor, then the section type and subtype are also
        /// assigned here through their properties.
        /// </summary>
        internal LsdkResource(LayerSectionType sectionType, LayerSectionSubtype subtype) : base(sectionType, subtype, TypeToolKey)
        {
            SectionType = sectionType;
            Subtype = subtype;
        }
    }
}
