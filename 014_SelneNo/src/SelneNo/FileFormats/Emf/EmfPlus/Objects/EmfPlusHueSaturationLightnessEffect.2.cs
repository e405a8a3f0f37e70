/*
 * Holds three integer levels for a hue, saturation and lightness image effect, stored exactly as
 * set. Nothing here checks or clamps a range, so any int is accepted.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusHueSaturationLightnessEffect : EmfPlusImageEffectsObjectType
    {
        int hueLevel;
        int saturationLevel;
        int lightnessLevel;

        public EmfPlusHueSaturationLightnessEffect()
        {
        }

        public int HueLevel
        {
            get { return this.hueLevel; }
            set { this.hueLevel = value; }
        }

        public int SaturationLevel
        {
            get { return this.saturationLevel; }
            set { this.saturationLevel = value; }
        }

        public int LightnessLevel
        {
            get { return this.lightnessLevel; }
            set { this.lightnessLevel = value; }
        }
    }
}
