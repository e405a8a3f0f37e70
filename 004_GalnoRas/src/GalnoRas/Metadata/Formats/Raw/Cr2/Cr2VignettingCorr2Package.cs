using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    /// <summary>
    /// Represents the CR2 vignetting correction 2 information. Consists of the custom tags only.
    /// </summary>
    [ComVisible(false)]
    public sealed class Cr2VignettingCorr2Package : RawDictionaryBasePackage
    {
        /// <summary>
        /// Supplies the vignetting-correction descriptors. The internal setters write the four
        /// settings as long, and the getters cast them back to int on read. Any int, including a
        /// negative one, therefore round-trips unchanged. A long outside the int range that arrives
        /// by another route keeps only its low 32 bits: 4294967297 (2^32 + 1) reads back as 1.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // A fresh collection is created each time this method runs, and nothing here holds on
            // to it.
            return new Cr2VignettingCorr2Descriptors();
        }

        /// <summary>
        /// Peripheral lighting setting.
        /// </summary>
        public int PeripheralLightingSetting => (int)this.GetValue("PeripheralLightingSetting").ToStruct<long>(0L);

        /// <summary>
        /// Sets PeripheralLightingSetting property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetPeripheralLightingSetting(int value) => this.SetValue("PeripheralLightingSetting", (long)value);

        /// <summary>
        /// Chromatic aberration setting.
        /// </summary>
        public int ChromaticAberrationSetting => (int)this.GetValue("ChromaticAberrationSetting").ToStruct<long>(0L);

        /// <summary>
        /// Sets ChromaticAberrationSetting property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetChromaticAberrationSetting(int value) => this.SetValue("ChromaticAberrationSetting", (long)value);

        /// <summary>
        /// Distortion correction setting.
        /// </summary>
        public int DistortionCorrectionSetting => (int)this.GetValue("DistortionCorrectionSetting").ToStruct<long>(0L);

        /// <summary>
        /// Sets DistortionCorrectionSetting property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetDistortionCorrectionSetting(int value) => this.SetValue("DistortionCorrectionSetting", (long)value);

        /// <summary>
        /// Digital lens optimizer setting.
        /// </summary>
        public int DigitalLensOptimizerSetting => (int)this.GetValue("DigitalLensOptimizerSetting").ToStruct<long>(0L);

        /// <summary>
        /// Sets DigitalLensOptimizerSetting property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetDigitalLensOptimizerSetting(int value) => this.SetValue("DigitalLensOptimizerSetting", (long)value);
    }
}
