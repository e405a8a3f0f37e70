namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Common;

	/// <summary>
	/// Represents CanonFocalLength Dictionary part of CR2 file.
	/// </summary>
    [ComVisible(false)]
    public sealed class Cr2FocalLengthPackage : RawDictionaryBasePackage
    {
        /// <inheritdoc />
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new DescriptorProvider();

        /// <summary>
        /// Gets 16-bit Focal Type
        /// </summary>
        public ushort FocalType => (ushort)this.GetValue("FocalType").ToStruct<long>(0L);
        /// <summary>
        /// Sets 16-bit Focal Type
        /// </summary>
        internal void SetFocalType(ushort item) => this.SetValue("FocalType", (long)item);
        /// <summary>
        /// Gets 16-bit Focal Length
        /// </summary>
        public ushort FocalLength => (ushort)this.GetValue("FocalLength").ToStruct<long>(0L);
        /// <summary>
        /// Sets 16-bit Focal Length
        /// </summary>
        internal void SetFocalLength(ushort item) => this.SetValue("FocalLength", (long)item);
        /// <summary>
        /// Gets Focal Plane X Size 
        /// </summary>
        public ushort FocalPlaneXSize => (ushort)this.GetValue("FocalPlaneXSize").ToStruct<long>(0L);
        /// <summary>
        /// Sets Focal Plane X Size 
        /// </summary>
        internal void SetFocalPlaneXSize(ushort item) => this.SetValue("FocalPlaneXSize", (long)item);
        /// <summary>
        /// Gets Focal Plane Y Size 
        /// </summary>
        public ushort FocalPlaneYSize => (ushort)this.GetValue("FocalPlaneYSize").ToStruct<long>(0L);
        /// <summary>
        /// Sets Focal Plane Y Size 
        /// </summary>
        internal void SetFocalPlaneYSize(ushort item) => this.SetValue("FocalPlaneYSize", (long)item);
    }
}
