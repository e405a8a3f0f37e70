namespace GalnoRas.Metadata.Formats.Image
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Represents the BMP header metadata.
    /// </summary>
    [ComVisible(false)]
    public sealed class BmpHeaderPackage : CustomPackage
    {
        /// <summary>
        /// Gets the size of the BITMAPINFOHEADER structure, in bytes.
        /// </summary>
        public uint HeaderSize
        {
            // Kept as long so the full uint range fits. For example, 4294967295 stays positive,
            // whereas a cast to int would turn it into -1. A missing value reads as 0.
            get { return (uint)this.GetValue("HeaderSize").ToStruct(0L); }
        }
        internal void SetHeaderSize(uint value)
        {
            this.SetValue("HeaderSize", (long)value);
        }

        /// <summary>
        /// Gets the number of bits-per-pixel (bpp).
        /// </summary>
        public ushort BitsPerPixel
        {
            // ushort fields are widened to int for storage and narrowed back on read. A missing
            // value reads as 0.
            get { return (ushort)this.GetValue("BitsPerPixel").ToStruct(0); }
        }
        internal void SetBitsPerPixel(ushort value)
        {
            this.SetValue("BitsPerPixel", (int)value);
        }

        /// <summary>
        /// Gets the image size, in bytes.
        /// </summary>
        public uint ImageSize
        {
            get { return (uint)this.GetValue("ImageSize").ToStruct(0L); }
        }
        internal void SetImageSize(uint value)
        {
            this.SetValue("ImageSize", (long)value);
        }

        /// <summary>
        /// Gets the number of planes for the target device.
        /// </summary>
        public ushort Planes
        {
            get { return (ushort)this.GetValue("Planes").ToStruct(0); }
        }
        internal void SetPlanes(ushort value)
        {
            this.SetValue("Planes", (int)value);
        }

        /// <summary>
        /// Gets the number of important colors used, or 0 when every color is important; generally ignored.
        /// </summary>
        public uint ColorsImportant
        {
            get { return (uint)this.GetValue("ColorsImportant").ToStruct(0L); }
        }
        internal void SetColorsImportant(uint value)
        {
            this.SetValue("ColorsImportant", (long)value);
        }

        /// <inheritdoc/>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // uint fields are described as Long and ushort fields as Integer, matching the widened
            // types passed to SetValue. Only BitsPerPixel carries the Bitrate tag.
            yield return new PropertyDescriptor("HeaderSize", MetadataPropertyType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
            yield return new PropertyDescriptor("ImageSize", MetadataPropertyType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
            yield return new PropertyDescriptor("Planes", MetadataPropertyType.Integer, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
            yield return new PropertyDescriptor("ColorsImportant", MetadataPropertyType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
            yield return new PropertyDescriptor("BitsPerPixel", MetadataPropertyType.Integer, PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Bitrate });
        }
    }
}
