namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Common;

	/// <summary>
	/// Represents CanonCropInfo Dictionary part of Canon CR2 file.
	/// </summary>
    [ComVisible(false)]
    public sealed class Cr2CropInfoPackage : RawDictionaryBasePackage
    {
        /// <summary>
        /// Gets crop left margin.
        /// </summary>
        public ushort CropLeftMargin => (ushort)this.GetValue("CropLeftMargin").ToStruct<long>(0L);
        /// <summary>
        /// Sets crop left margin.
        /// </summary>
        internal void SetCropLeftMargin(ushort item) => this.SetValue("CropLeftMargin", (long)item);
        /// <summary>
        /// Gets crop right margin.
        /// </summary>
        public ushort CropRightMargin => (ushort)this.GetValue("CropRightMargin").ToStruct<long>(0L);
        /// <summary>
        /// Sets crop right margin.
        /// </summary>
        internal void SetCropRightMargin(ushort item) => this.SetValue("CropRightMargin", (long)item);
        /// <summary>
        /// Gets crop top margin.
        /// </summary>
        public ushort CropTopMargin => (ushort)this.GetValue("CropTopMargin").ToStruct<long>(0L);
        /// <summary>
        /// Sets crop top margin.
        /// </summary>
        internal void SetCropTopMargin(ushort item) => this.SetValue("CropTopMargin", (long)item);
        /// <summary>
        /// Gets crop bottom margin.
        /// </summary>
        public ushort CropBottomMargin => (ushort)this.GetValue("CropBottomMargin").ToStruct<long>(0L);
        /// <summary>
        /// Sets crop bottom margin.
        /// </summary>
        internal void SetCropBottomMargin(ushort item) => this.SetValue("CropBottomMargin", (long)item);
    }
}
