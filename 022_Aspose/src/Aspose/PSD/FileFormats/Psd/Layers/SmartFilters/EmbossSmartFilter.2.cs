/*
 * Emboss smart filter that holds three range-checked integer settings and writes them into a
 * descriptor. Angle, Height and Amount default to 135, 3 and 100. Each setter throws
 * ArgumentException on an out-of-range value and leaves the field unchanged. BuildDescriptor
 * starts from the base descriptor, wraps the three values in a nested descriptor, and hands that
 * to AppendAsSubItem with the base descriptor's items.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.SmartFilters
{
    /// <summary>
    /// Emboss Smart Filter
    /// </summary>
    public sealed class EmbossSmartFilter : SmartFilter
    {
        /// <summary>
        /// FilterId returns this constant.
        /// </summary>
        public const int FilterType = 0x45_6D_62_73;

        /// <summary>
        /// Initializes new instance of <see cref="EmbossSmartFilter" /> class.
        /// </summary>
        public EmbossSmartFilter()
        {
        }

        internal EmbossSmartFilter(DescriptorStructure smartFilterDescriptor)
            : base(smartFilterDescriptor)
        {
        }

        /// <inheritdoc />
        public override string Name => "Emboss";

        /// <inheritdoc />
        public override int FilterId => FilterType;

        private int angle = 135;

        /// <summary>
        /// Angle in degrees, -360..360
        /// </summary>
        public int Angle
        {
            get => this.angle;
            set
            {
                // Both bounds are inclusive, so -360 and 360 are accepted and 361 throws.
                if (value < -360 || value > 360)
                {
                    throw new System.ArgumentException("Value must be in range -360..360");
                }

                this.angle = value;
            }
        }

        private int height = 3;

        /// <summary>
        /// Emboss height, 1..100
        /// </summary>
        public int Height
        {
            get => this.height;
            set
            {
                // For example, 0 throws and 1 is stored.
                if (value < 1 || value > 100)
                {
                    throw new System.ArgumentException("value must be in range 1..100");
                }

                this.height = value;
            }
        }

        private int amount = 100;

        /// <summary>
        /// Amount, max is 500%
        /// </summary>
        public int Amount
        {
            get => this.amount;
            set
            {
                // The lower bound is 1, so 0 throws even though the summary names only the 500
                // maximum.
                if (value < 1 || value > 500)
                {
                    throw new System.ArgumentException("value must be in range 1..500");
                }

                this.amount = value;
            }
        }

        internal override DescriptorStructure BuildDescriptor()
        {
            // The base descriptor is the one returned, so its items come before the emboss entry.
            var descriptor = base.BuildDescriptor();

            var esmk = new ClassID("embossSmartFilter");
            var esmc = new ClassID("embossSmartFilterClass");
            var name = this.Name;
            // Item order is fixed: angle, then height, then amount, each under its four-character
            // key.
            OSTypeStructure[] items =
            {
                new IntegerStructure(new ClassID("Ang "), this.Angle),
                new IntegerStructure(new ClassID("Hght"), this.Height),
                new IntegerStructure(new ClassID("Amnt"), this.Amount),
            };

            var smartFilter = new DescriptorStructure(esmk, esmc, name, items);
            OSTypeStructure.AppendAsSubItem(smartFilter, descriptor.GetItems());

            return descriptor;
        }
    }
}
