using System;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
namespace Aspose.PSD.FileFormats.Psd.Layers.SmartFilters
{
    /// <summary>
    /// Represents a displace filter (DisF).
    /// </summary>
    public sealed class DisplaceSmartFilter : SmartFilter
    {
        /// <summary>
        /// The filter type.
        /// </summary>
        public const int FilterType = 1148416108;

        #region Declarations
        // Path to displacement map file
        private OSTypeStructure displacementMap;

        // Whether displacement map is embedded or external
        private BooleanStructure displacementMapReference;

        // Embedded displacement map data
        private RawDataStructure displacementMapXfrm;

        // Horizontal scale percentage
        private double horizontalScale = 0;

        // Vertical scale percentage
        private double verticalScale = 0;

        // Displacement method
        private DisplacementMethod displacementMethod = 0;

        // How to handle undefined areas
        private UndefinedAreas undefinedAreas = 0;

        // Path to the displacement map file
        private string displacementMapPath;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplaceSmartFilter"/> class.
        /// </summary>
        /// <param name="displaceMapPath">The path to the displacement map file.</param>
        /// <param name="isDisplacementMapEmbedded">Whether the displacement map is embedded in the flter data.</param>
        public DisplaceSmartFilter(string displaceMapPath, bool isDisplacementMapEmbedded)
        {
            // The setter creates the DspR flag structure even when the value is false, so a filter
            // built here always writes a reference flag.
            this.IsDisplacementMapEmbedded = isDisplacementMapEmbedded;
            // Stored as a Dsp path structure; BuildDescriptor appends it after the four fixed
            // settings.
            this.displacementMap = new PathStructure(new ClassID("Dsp "))
            {
                Path = displaceMapPath
            };

            // This plain copy is what DisplacementMapPath returns; it is not read back from the
            // PathStructure.
            this.displacementMapPath = displaceMapPath;

            // Embedding needs both the flag and a non-empty path; otherwise DisplaceMapData stays
            // null and no DspX entry is written.
            if (isDisplacementMapEmbedded && !string.IsNullOrEmpty(displaceMapPath))
            {
                // Load displacement map from file and embed its data. Any failure here, including
                // a file that is not a PsdImage and so fails the cast, is passed on to the caller.
                using (PsdImage tempLoad = (PsdImage)Image.Load(displaceMapPath))
                {
                    // Goes through the DisplaceMapData setter, so an empty byte array leaves
                    // no DspX structure at all.
                    this.DisplaceMapData = ImageDataReader.GetBytes(tempLoad);
                }
            }
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplaceSmartFilter"/> class.
        /// Used when parsing a smart filter from the source.
        /// </summary>
        /// <param name="descriptor">The filter's descriptor structure.</param>
        internal DisplaceSmartFilter(DescriptorStructure descriptor)
            : base(descriptor)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the filter name.
        /// </summary>
        public override string Name => "Dspl";

        /// <summary>
        /// Gets the filter identifier.
        /// </summary>
        public override int FilterId => FilterType;

        /// <summary>
        /// Gets or sets the amount by which to horizontally scale the image.
        /// </summary>
        public double HorizontalScale
        {
            get
            {
                return this.horizontalScale;
            }

            // Not range-checked; whatever double is set is written as a percent unit under HrzN.
            set
            {
                this.horizontalScale = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount by which to vertically scale the image.
        /// </summary>
        public double VerticalScale
        {
            get
            {
                return this.verticalScale;
            }

            set
            {
                this.verticalScale = value;
            }
        }

        /// <summary>
        /// Gets or sets the displacement method.
        /// </summary>
        public DisplacementMethod DisplacementMethod
        {
            get
            {
                return this.displacementMethod;
            }

            set
            {
                this.displacementMethod = value;
            }
        }

        /// <summary>
        /// Gets or sets how to handle undfined areas.
        /// </summary>
        public UndefinedAreas UndefinedAreas
        {
            get
            {
                return this.undefinedAreas;
            }

            set
            {
                this.undefinedAreas = value;
            }
        }

       /// <summary>
       /// Gets or sets a value indicating whether the displacement map is embedded in the filter data rather than referenced from an external file.
       /// </summary>
       public bool IsDisplacementMapEmbedded
        {
            get
            {
                // With no DspR structure present, the map counts as not embedded.
                if (this.displacementMapReference == null)
                {
                    return false;
                }

                return this.displacementMapReference.Value;
            }

            // Private: only the public constructor sets this.
            private set
            {
                if (this.displacementMapReference == null)
                {
                    // Created once and then updated in place, so BuildDescriptor writes a single
                    // DspR entry.
                    this.displacementMapReference = new BooleanStructure(new ClassID("DspR"), value);
                    return;
                }

                this.displacementMapReference.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the path to the file that stores the displacement map.
        /// </summary>
        public string DisplacementMapPath
        {
            get
            {
                return this.displacementMapPath;
            }

            private set
            {
                this.displacementMapPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the embedded displacement map data.
        /// </summary>
        public byte[] DisplaceMapData
        {
            get
            {
                if (this.displacementMapXfrm == null)
                {
                    return null;
                }

                return this.displacementMapXfrm.Data;
            }

            private set
            {
                // Null and empty input are treated alike: the DspX structure is dropped, so
                // BuildDescriptor omits it.
                if (value == null || value.Length == 0)
                {
                    this.displacementMapXfrm = null;
                    return;
                }

                if (this.displacementMapXfrm == null)
                {
                    this.displacementMapXfrm = new RawDataStructure(new ClassID("DspX"));
                }

                this.displacementMapXfrm.Data = value;
            }
        }
        #endregion
        #region Methods

        /// <inheritdoc/>
        internal override DescriptorStructure BuildDescriptor()
        {
            // Get the filter header from the base class
            DescriptorStructure filterHeaderDescriptor = base.BuildDescriptor();

            // Create the main filter descriptor
            DescriptorStructure dspl = new DescriptorStructure(
                new ClassID("null"), 
                new ClassID("Dspl"),
                this.Name,
                new OSTypeStructure[]
                {
                    new UnitStructure(new ClassID("HrzN"), this.HorizontalScale, UnitTypes.Percent),
                    new UnitStructure(new ClassID("VrtN"), this.VerticalScale, UnitTypes.Percent),
                    new EnumeratedDescriptorStructure(new ClassID("DspM"), new ClassID("DspM"), new ClassID(this.DisplacementMethod == DisplacementMethod.Tile ? "DspW" : "DspS")),
                    new EnumeratedDescriptorStructure(new ClassID("UndA"), new ClassID("UndA"), new ClassID(UndefinedAreasAsString(this.UndefinedAreas)))
                });

            // Write optional structures if they are present
            if (this.displacementMap != null)
            {
                // The optional entries go into dspl's stream before dspl is written into the
                // header, in a fixed order: path, reference flag, embedded data. Each is skipped
                // when null.
                OSTypeStructure.WriteTo(this.displacementMap, dspl.GetStream());
            }

            if (this.displacementMapReference != null)
            {
                OSTypeStructure.WriteTo(this.displacementMapReference, dspl.GetStream());
            }

            if (this.displacementMapXfrm != null)
            {
                OSTypeStructure.WriteTo(this.displacementMapXfrm, dspl.GetStream());
            }

            // Write the main filter descriptor into the header stream
            OSTypeStructure.WriteTo(dspl, filterHeaderDescriptor.GetStream());

            // The header is returned, not dspl; the Dspl descriptor is nested inside the header's
            // stream.
            return filterHeaderDescriptor;
        }
        #endregion
        #region Helper methods

        /// <summary>
        /// Converts the undefined areas option to the string identifier.
        /// </summary>
        /// <param name="undefinedAreas">Undefined areas option.</param>
        /// <returns>String identifier for the option.</returns>
        private static string UndefinedAreasAsString(UndefinedAreas undefinedAreas)
        {
            // Any value other than WrapAround, including values outside the enum, maps to DspE,
            // the same as RepeatEdgePixels.
            switch (undefinedAreas)
            {
                case UndefinedAreas.RepeatEdgePixels:
                    return "DspE";
                case UndefinedAreas.WrapAround:
                    return "DspA";
                default:
                    return "DspE";
            }
        }
        #endregion
    }
}
