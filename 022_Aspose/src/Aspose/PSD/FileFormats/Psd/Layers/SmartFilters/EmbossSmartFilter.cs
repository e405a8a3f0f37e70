using System;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
namespace Aspose.PSD.FileFormats.Psd.Layers.SmartFilters
{
    /// <summary>
    /// Represents an emboss filter (Embs).
    /// </summary>
    public sealed class EmbossSmartFilter : SmartFilter
    {
        /// <summary>
        /// The filter type.
        /// </summary>
        public const int FilterType = 1164796531;

        #region Declarations
        // Light angle in degrees
        private int angle = 135;

        // Height of embossing effect
        private int height = 3;

        // Strength of effect
        private int amount = 100;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbossSmartFilter"/> class.
        /// </summary>
        public EmbossSmartFilter() 
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbossSmartFilter"/> class.
        /// Used when parsing a smart filter from the source.
        /// </summary>
        /// <param name="descriptor">The filter's descriptor structure.</param>
        internal EmbossSmartFilter(DescriptorStructure descriptor)
            : base(descriptor)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the filter name.
        /// </summary>
        public override string Name => "Embs";

        /// <summary>
        /// Gets the filter identifier.
        /// </summary>
        public override int FilterId => FilterType;

        /// <summary>
        /// Gets or sets the angle of tbe light.
        /// </summary>
        public int Angle
        {
            get
            {
                return this.angle;
            }

            set
            {
                // Both limits are inclusive. The default 135 is in range. An out-of-range value
                // throws and the stored angle is left unchanged.
                if (value < -360 || value > 360)
                {
                    throw new ArgumentException("Value between -360 and 360 was expected.");
                }
                this.angle = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the emboss effect edge.
        /// {from 1 pixel to 100 pixels}
        /// </summary>
        public int Height
        {
            get
            {
                return this.height;
            }

            set
            {
                // Accepts 1 to 100 inclusive, matching the pixel range in the summary. The default
                // of 3 is in range.
                if (value < 1 || value > 100)
                {
                    throw new ArgumentException("Value between 1 and 100 was expected.");
                }
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount of the emboss effect.
        /// </summary>
        public int Amount
        {
            get
            {
                return this.amount;
            }

            set
            {
                // Accepts 1 to 500 inclusive. The default of 100 is in range. An invalid value
                // throws before the field is touched.
                if (value < 1 || value > 500)
                {
                    throw new ArgumentException("Value between 1 and 500 was expected.");
                }
                this.amount = value;
            }
        }
        #endregion

        #region Methods

        /// <inheritdoc/>
        internal override DescriptorStructure BuildDescriptor()
        {
            DescriptorStructure filterHeaderDescriptor = base.BuildDescriptor();
            // All three settings are written as integers under Angl, Hght and Amnt, inside an Embs
            // descriptor that is appended to the header's stream.
            OSTypeStructure.WriteTo(
                new DescriptorStructure(
                    new ClassID("null"),
                    new ClassID("Embs"),
                    this.Name,
                    new OSTypeStructure[]
                    {
                        new IntegerStructure(new ClassID("Angl"), this.Angle),
                        new IntegerStructure(new ClassID("Hght"), this.Height),
                        new IntegerStructure(new ClassID("Amnt"), this.Amount)
                    }),
                filterHeaderDescriptor.GetStream());
            // The returned header carries the nested Embs descriptor, not the settings directly.
            return filterHeaderDescriptor;
        }
        #endregion
    }
}
