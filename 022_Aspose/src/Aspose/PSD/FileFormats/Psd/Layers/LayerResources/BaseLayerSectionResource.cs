using Aspose.PSD.FileFormats.Core.Blending;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents Psd layer section divider block. 
    /// </summary>
    public abstract class BaseLayerSectionResource : LayerResource
    {
        private BlendMode blendModeKey;
        private LayerSectionType sectionType;
        private LayerSectionSubtype subtype = LayerSectionSubtype.NotUsed;

        protected BaseLayerSectionResource(LayerSectionType sectionType, LayerSectionSubtype subType, int typeToolKey) : base(typeToolKey, 0)
        {
            SectionType = sectionType;
            Subtype = subType;
        }

        /// <summary>
        /// Gets or sets the blend mode key for a folder.
        /// </summary>
        public BlendMode BlendModeKey
        {
            get { return this.blendModeKey; }
            set { this.blendModeKey = value; }
        }

        /// <summary>
        /// Gets the length of the resource data
        /// </summary>
        public override int Length
        {
            get
            {
                // The section type always takes 4 bytes. A nonzero blend mode adds 8 for the
                // signature and blend key, and only then can a subtype add 4. Example: blend mode
                // and subtype both set gives 16, while a zero blend mode gives 4 even when a
                // subtype is set.
                int length = 4;
                if (this.blendModeKey != 0)
                {
                    length += 8;

                    if (this.subtype != LayerSectionSubtype.NotUsed)
                    {
                        length += 4;
                    }
                }
                return length;
            }
        }

        /// <summary>
        /// Gets or sets the type of the section.
        /// </summary>
        public LayerSectionType SectionType
        {
            get { return this.sectionType; }
            set { this.sectionType = value; }
        }

        /// <summary>
        /// Gets or sets the type of layer sub.
        /// </summary>
        public LayerSectionSubtype Subtype
        {
            get { return this.subtype; }
            set { this.subtype = value; }
        }

        /// <summary>
        /// Saves the resource to the specified stream container.
        /// </summary>
        /// <param name="streamContainer">The stream container.</param>
        /// <param name="psdVersion">The PSD version.</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            this.SaveResourceHeader(streamContainer);

            streamContainer.Write(ByteReader.GetBytes((int)this.SectionType));

            // Must mirror Length. With a zero blend mode nothing follows the section type, so the
            // subtype is dropped too.
            if (this.blendModeKey != 0)
            {
                streamContainer.Write(ByteReader.GetBytes(this.ResourceSignature));

                streamContainer.Write(ByteReader.GetBytes((uint)this.BlendModeKey));

                // NotUsed means the subtype field is left out entirely.
                if (this.subtype != LayerSectionSubtype.NotUsed)
                {
                    streamContainer.Write(ByteReader.GetBytes((int)this.subtype));
                }
            }
        }
    }
}
