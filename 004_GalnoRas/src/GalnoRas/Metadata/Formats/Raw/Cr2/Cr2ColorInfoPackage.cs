namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Common;

	/// <summary>
	/// Represents CanonCameraInfo Dictionary part of CR2 file.
	/// </summary>
    [ComVisible(false)]
    public sealed class Cr2ColorInfoPackage : RawDictionaryBasePackage
    {
        /// <inheritdoc />
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new ImageAdjustmentDescriptors();
        /// <summary>
        /// Gets color information Saturation
        /// </summary>
        public ushort Saturation => (ushort)this.GetValue("Saturation").ToStruct<long>(0L);
        /// <summary>
        /// Sets color information Saturation
        /// </summary>
        internal void SetSaturation(ushort item) => this.SetValue("Saturation", (long)item);
        /// <summary>
        /// Gets color information ColorTone
        /// </summary>
        public ushort ColorTone => (ushort)this.GetValue("ColorTone").ToStruct<long>(0L);
        /// <summary>
        /// Sets color information ColorTone
        /// </summary>
        internal void SetColorTone(ushort item) => this.SetValue("ColorTone", (long)item);
        /// <summary>
        /// Gets color information ColorSpace
        /// </summary>
        public ushort ColorSpace => (ushort)this.GetValue("ColorSpace").ToStruct<long>(0L);
        /// <summary>
        /// Sets color information ColorSpace
        /// </summary>
        internal void SetColorSpace(ushort item) => this.SetValue("ColorSpace", (long)item);
    }
}
