/*
 * Holds the settings of a noise gradient as plain settable properties, with defaults filled in by
 * the constructor, and folds most of them into one integer through GetSettingsHash. The setters
 * only assign, with no checks or copies, so the RawColor objects returned by MinimumColor and
 * MaximumColor are the stored instances. Changing their components therefore changes both the
 * gradient and its hash.
 */
using Aspose.PSD.FileFormats.Psd.Core.RawColor;

using System;

namespace Aspose.PSD.FileFormats.Psd.Layers.Gradient
{
    /// <summary>
    /// Describe Noise PSD Gradient  
    /// </summary>
    public class NoiseGradient : BaseGradient
    {
        private int rndNumberSeed;
        private bool showTransparency;
        private bool useVectorColor;
        private int roughness;
        private NoiseColorModel colorModel;
        private RawColor minimumColor;
        private RawColor maximumColor;
        private short expansionCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="NoiseGradient"/> class.
        /// </summary>
        public NoiseGradient()
        {
            // ExpansionCount is not assigned here, so a new gradient starts with it at 0.
            this.RndNumberSeed = 1234567890;
            this.ShowTransparency = false;
            this.UseVectorColor = true;
            this.Roughness = 2048;
            this.ColorModel = NoiseColorModel.RGB;
            // Both bounds use the 64-bit RGBA pixel format. Component 0 is set to 0 in each, while
            // components 1 to 3 are 0 for the minimum and 100 for the maximum.
            this.MinimumColor = new RawColor(PixelDataFormat.Rgba64Bpp, 0);
            this.MinimumColor.Components[1].Value = 0;
            this.MinimumColor.Components[2].Value = 0;
            this.MinimumColor.Components[3].Value = 0;
            this.MinimumColor.Components[0].Value = 0;

            this.MaximumColor = new RawColor(PixelDataFormat.Rgba64Bpp, 0);
            this.MaximumColor.Components[1].Value = 100;
            this.MaximumColor.Components[2].Value = 100;
            this.MaximumColor.Components[3].Value = 100;
            this.MaximumColor.Components[0].Value = 0;
        }

        /// <summary>
        /// Gets Gradient Mode. E.g. Solid or Noise.
        /// </summary>
        public override GradientKind GradientMode
        {
            get
            {
                return GradientKind.Noise;
            }
        }

        /// <summary>
        /// Gets or sets Random Seed.
        /// </summary>
        public int RndNumberSeed
        {
            get
            {
                return this.rndNumberSeed;
            }

            set
            {
                this.rndNumberSeed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether transparency allowed.
        /// </summary>
        public bool ShowTransparency
        {
            get
            {
                return this.showTransparency;
            }

            set
            {
                this.showTransparency = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use vector color.
        /// </summary>
        public bool UseVectorColor
        {
            get
            {
                return this.useVectorColor;
            }

            set
            {
                this.useVectorColor = value;
            }
        }

        /// <summary>
        /// Gets or sets Roughtness amount.
        /// </summary>
        public int Roughness
        {
            get
            {
                return this.roughness;
            }

            set
            {
                this.roughness = value;
            }
        }

        /// <summary>
        /// Gets or sets Color Model.
        /// </summary>
        public NoiseColorModel ColorModel
        {
            get
            {
                return this.colorModel;
            }

            set
            {
                this.colorModel = value;
            }
        }

        /// <summary>
        /// Gets or sets Minimum Color.
        /// </summary>
        public RawColor MinimumColor
        {
            get
            {
                return this.minimumColor;
            }

            set
            {
                this.minimumColor = value;
            }
        }

        /// <summary>
        /// Gets or sets Maximum Color.
        /// </summary>
        public RawColor MaximumColor
        {
            get
            {
                return this.maximumColor;
            }

            set
            {
                this.maximumColor = value;
            }
        }

        /// <summary>
        /// The constructor gives this no value, so it stays 0 until set. It is the last value
        /// folded into GetSettingsHash.
        /// </summary>
        public short ExpansionCount
        {
            get
            {
                return this.expansionCount;
            }

            set
            {
                this.expansionCount = value;
            }
        }

        /// <summary>
        /// Builds the hash in Horner style. It starts at 100003, then for each setting multiplies
        /// the running value by 1009 and adds the setting. The fixed order is maximum color,
        /// minimum color, color model, roughness, vector-color flag, transparency flag, expansion
        /// count. RndNumberSeed does not enter it, and swapping two settings' values generally
        /// changes the result.
        /// </summary>
        internal override int GetSettingsHash()
        {
            // Example of the first step: 100003 * 1009 = 100903027, to which the maximum color's
            // value is added. The flags pass through Convert.ToByte, so they add 1 for true and 0
            // for false.
            int a = 1009;
            return
                ((((((100003 * a
                + (int)this.MaximumColor.GetAsLong()) * a
                + (int)this.MinimumColor.GetAsLong()) * a
                + ColorModelConverter.agnu(ColorModel)) * a
                + Roughness) * a
                + Convert.ToByte(this.UseVectorColor)) * a
                + Convert.ToByte(ShowTransparency)) * a
                + this.ExpansionCount;
        }
    }
}
