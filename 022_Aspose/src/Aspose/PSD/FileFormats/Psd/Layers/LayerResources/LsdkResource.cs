using System.Diagnostics.CodeAnalysis;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents LsdkResource layer resource.
    /// </summary>
    public class LsdkResource : BaseLayerSectionResource
    {
        /// <summary>
        /// Gets tool key defined by the psd format specs for resource.
        /// </summary>
        public const int TypeToolKey = 0x6C73646B;

        /// <summary>
        /// Initializes a new instance of the <see cref="LsdkResource"/> class.
        /// </summary>
        public LsdkResource()
            : this(LayerSectionType.SectionDivider, LayerSectionSubtype.NotUsed)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LsdkResource"/> class.
        /// </summary>
        /// <param name="sectionType">A section type.</param>
        /// <param name="subtype">A subtype.</param>
        internal LsdkResource(LayerSectionType sectionType, LayerSectionSubtype subtype) 
            : base(sectionType, subtype, TypeToolKey)
        {
            // The parameterless constructor arrives here with SectionDivider and NotUsed, so a
            // default instance describes a section divider with no subtype.
            this.SectionType = sectionType;
            this.Subtype = subtype;
        }
    }
}
