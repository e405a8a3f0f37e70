using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents PSD image internal metadata.
    /// </summary>
    [ComVisible(false)]
    public sealed class PsdPackage : CustomPackage
    {
        /// <summary>
        /// Gets the value indicating how many number of channels per pixel e.g. RGB - 3, CMYK - 4.
        /// </summary>
        public Int32 ChannelCount { get { return this.GetValue("ChannelCount").ToStruct<Int32>(0); } }
        internal void SetChannelCount(Int32 value) { this.SetValue("ChannelCount", value); }

        /// <summary>
        /// Gets the color mode of the file e.g. Bitmap, CMYK, Grayscale, etc.
        /// </summary>
        public PsdColorMode ColorMode { get { return (PsdColorMode)this.GetValue("ColorMode").ToStruct<Int32>(0); } }
        /// <summary>
        /// Kept as Int32 so the Integer descriptor and its PsdColorMode interpreter can read it.
        /// The getter casts back, so an integer with no named member still becomes a PsdColorMode
        /// value.
        /// </summary>
        internal void SetColorMode(PsdColorMode value) { this.SetValue("ColorMode", (Int32)value); }

        /// <summary>
        /// Gets the compression method that was used to compress image data in the file.
        /// </summary>
        public PsdCompressionMethod Compression { get { return (PsdCompressionMethod)this.GetValue("CompressionMethod").ToStruct<Int32>(0); } }
        /// <summary>
        /// The key is "CompressionMethod", not the member name; the descriptor below uses the same
        /// string.
        /// </summary>
        internal void SetCompression(PsdCompressionMethod value) { this.SetValue("CompressionMethod", (Int32)value); }

        /// <summary>
        /// Gets the Photoshop version.
        /// </summary>
        public Int32 PhotoshopVersion { get { return this.GetValue("PhotoshopVersion").ToStruct<Int32>(0); } }
        internal void SetPhotoshopVersion(Int32 value) { this.SetValue("PhotoshopVersion", value); }

        /// <summary>
        /// Gets the height of the image in pixels.
        /// </summary>
        public Int32 Height { get { return this.GetValue("Height").ToStruct<Int32>(0); } }
        internal void SetHeight(Int32 value) { this.SetValue("Height", value); }

        /// <summary>
        /// Gets the width of the image in pixels.
        /// </summary>
        public Int32 Width { get { return this.GetValue("Width").ToStruct<Int32>(0); } }
        internal void SetWidth(Int32 value) { this.SetValue("Width", value); }

        /// <summary>
        /// Gets the array of layers of PSD file.
        /// </summary>
        public PsdLayer[] Layers { get { return this.GetValue("Layers").ToArray<PsdLayer>(); } }
        /// <summary>
        /// Layers are stored as one object and read back through ToArray&lt;PsdLayer&gt;; they have
        /// no descriptor below.
        /// </summary>
        internal void SetLayers(PsdLayer[] value) { this.SetValue("Layers", (object)value); }
        #region IEnumerable
        /// <summary>
        /// These six are AddOrUpdate, unlike the read-only layer and PNG descriptors, though each
        /// public member here has only a getter. Each name must match the key its setter writes.
        /// Height and Width here are the image size, not layer bounds.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("ColorMode", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, new EnumValueInterpreter2(typeof(PsdColorMode)), Tags.PropertyType.Color);
            yield return new PropertyDescriptor("CompressionMethod", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, new EnumValueInterpreter2(typeof(PsdCompressionMethod)));
            yield return new PropertyDescriptor("ChannelCount", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("PhotoshopVersion", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("Height", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("Width", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate);
        }
        #endregion
    }
}
