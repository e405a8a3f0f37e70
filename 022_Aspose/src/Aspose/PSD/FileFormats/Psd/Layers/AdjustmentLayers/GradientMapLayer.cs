/*
 * Wraps a gradient map adjustment layer. On construction it takes the first GrdmResource from the
 * layer's resources and builds GradientMapSettings from it, and Update passes both the resource
 * and the settings to GradientMapProcessor. Render applies the current settings to a pixel array
 * through GradientMapLookup. _GetHashCode_ folds the gradient, dithering, reversal and
 * interpolation settings into one integer.
 */
using System;
using System.Text;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

namespace Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers
{
    /// <summary>
    /// Represents gradient map layer.
    /// </summary>
    public class GradientMapLayer : AdjustmentLayer
    {
        /// <summary>
        /// Set by FindGradientMapResource during construction, and construction fails if no
        /// resource is found, so a built layer always has one.
        /// </summary>
        private GrdmResource gradientMapResource;
        private GradientMapSettings gradientSettings;

        /// <summary>
        /// The constructor for the gradient layer
        /// </summary>
        /// <param name="layerBase">The layer base.</param>
        /// <param name="resources">The resources.</param>
        internal GradientMapLayer(PsdImage2 layerBase, LayerResource[] resources) : base(layerBase, null, resources)
        {
            // Must run before LoadGradientSettings, which reads the resource this call finds. A
            // layer without a GrdmResource is disposed and rejected here.
            FindGradientMapResource();
            LoadGradientSettings();
        }

        /// <summary>
        /// Gets or sets the gradient setting.
        /// </summary>
        public GradientMapSettings GradientSettings
        {
            get
            {
                return gradientSettings;
            }
            set
            {
                AccessGuard.weq(38199);
                // Null is refused, so the field is never null once construction succeeds.
                // Construction also fails if the factory yields null, because LoadGradientSettings
                // assigns through this setter.
                if (value == null)
                {
                    throw new System.ArgumentNullException(StringTable.szd(1625614984));
                }

                // Only the field changes here. gradientMapResource is not touched until Update
                // hands both to the processor.
                gradientSettings = value;
            }
        }

        internal override AdjustmentLayerKind BlockSignature
        {
            get { return AdjustmentLayerKind.GradientMap; }
        }

        /// <summary>
        /// Updates gradient layer.
        /// </summary>
        public void Update()
        {
            AccessGuard.weq(151963);
            GradientMapProcessor.gap(gradientMapResource, gradientSettings);
        }

        internal override int _GetHashCode_()
        {
            int hash = 10039;
            int prime = 945766;
            // Each step multiplies the running value by 945766 and then adds one property, so a
            // value's position matters. Swapping two color points usually changes the result.
            hash = (hash * prime) + (int)GradientSettings.Gradient.GradientMode;
            // Solid mode hashes every transparency point and color point in order, then the
            // interpolation. Any other mode is treated as noise and hashes the color limits,
            // model, roughness, flags and expansion count.
            if (GradientSettings.Gradient.GradientMode == GradientColorMode.Solid)
            {
                SolidGradient solidGradient = GradientSettings.Gradient as SolidGradient;
                // A null point array adds nothing, the same as an empty one.
                if (solidGradient.TransparencyPoints != null)
                {
                    for (int i = 0; i < solidGradient.TransparencyPoints.Length; i++)
                    {
                        hash = (hash * prime) + (int)solidGradient.TransparencyPoints[i].Opacity;
                        hash = (hash * prime) + solidGradient.TransparencyPoints[i].Location;
                        hash = (hash * prime) + solidGradient.TransparencyPoints[i].MedianPointLocation;
                    }
                }

                if (solidGradient.ColorPoints != null)
                {
                    for (int i = 0; i < solidGradient.ColorPoints.Length; i++)
                    {
                        hash = (hash * prime) + (int)solidGradient.ColorPoints[i].RawColor.GetAsLong();
                        hash = (hash * prime) + solidGradient.ColorPoints[i].Location;
                        hash = (hash * prime) + solidGradient.ColorPoints[i].MedianPointLocation;
                        hash = (hash * prime) + (int)solidGradient.ColorPoints[i].RawColor.ColorMode;
                    }
                }

                hash = (hash * prime) + (int)solidGradient.Interpolation;
            }
            else
            {
                NoiseGradient noiseGradient = GradientSettings.Gradient as NoiseGradient;
                hash = (hash * prime) + (int)noiseGradient.MaximumColor.GetAsLong();
                hash = (hash * prime) + (int)noiseGradient.MinimumColor.GetAsLong();
                hash = (hash * prime) + ColorModelConverter.agnu(noiseGradient.ColorModel);
                hash = (hash * prime) + noiseGradient.Roughness;
                // Convert.ToByte turns a flag into 1 or 0. For example, UseVectorColor true adds 1
                // after the multiply.
                hash = (hash * prime) + Convert.ToByte(noiseGradient.UseVectorColor);
                hash = (hash * prime) + Convert.ToByte(noiseGradient.ShowTransparency);
                hash = (hash * prime) + noiseGradient.ExpansionCount;
            }

            // The name enters as the Crc32Calculator checksum of its UTF-16 bytes, so a
            // three-character name gives six bytes. Encoding.GetBytes throws on a null name.
            byte[] name = Encoding.Unicode.GetBytes(GradientSettings.Gradient.GradientName);
            hash = (hash * prime) + Crc32Calculator.wkv(name, name.Length);
            hash = (hash * prime) + Convert.ToByte(GradientSettings.Dither);
            hash = (hash * prime) + Convert.ToByte(GradientSettings.Reverse);
            hash = (hash * prime) + (int)GradientSettings.InterpolationMethod;
            return hash;
        }

        internal override LongIntCache<int[], Rectangle> Render(Rectangle sourceBounds, int[] sourceData, Point gradientStartPos, Point gradientEndPos)
        {
            // The lookup is built from the current settings on every call, so a new
            // GradientSettings value affects the next render even without Update.
            GradientMapLookup gradientMapLookup = new GradientMapLookup(
                sourceData,
                this.GradientSettings);

            gradientMapLookup.__n98a6fc615b4450c44f732924(sourceBounds);

            return new LongIntCache<int[], Rectangle>(sourceData, sourceBounds);
        }

        private void FindGradientMapResource()
        {
            // The first GrdmResource wins, and any later ones are ignored.
            foreach (LayerResource layerResource in Resources)
            {
                if (layerResource is GrdmResource)
                {
                    gradientMapResource = (GrdmResource)layerResource;
                    break;
                }
            }

            if (gradientMapResource == null)
            {
                // The partly built layer is disposed before the exception, because the constructor
                // never returns it to a caller.
                Dispose();
                throw new PsdImageArgumentException(StringTable.szd(1625614684));
            }
        }

        private void LoadGradientSettings()
        {
            GradientSettings =
                FillSettingsFactory.umy(gradientMapResource, null);
        }
    }
}
