using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents base class for racking image properties of various types.
    /// </summary>
    [ComVisible(false)]
    public class ImageTypePackage : FileTypePackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageTypePackage"/> class.
        /// </summary>
        /// <param name="format">File format represented by the package.</param>
        /// <param name="mimeType">The media type name.</param>
        /// <param name="extension">File extension for the specified format.</param>
        /// <param name="size">The image size.</param>
        /// <param name="bo">Byte order.</param>
        internal ImageTypePackage(FileFormat format, string mimeType, string extension, Size size, ByteOrder bo)
            : base(format, mimeType, extension)
        {
            // Byte order is always stored, but width and height only when positive. A zero or
            // negative dimension stays unset, so Width or Height then reads as the fallback 0
            // given to ToStruct.
            SetByteOrder(bo);
            if (size.Width > 0) SetWidth(size.Width);
            if (size.Height > 0) SetHeight(size.Height);
        }

        /// <summary>
        /// Gets the width of the image.
        /// </summary>
        /// <value>Width of the image.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public int Width => GetValue("Width").ToStruct<int>(0);
        void SetWidth(int value) => SetValue("Width", value);

        /// <summary>
        /// Gets the height of the image.
        /// </summary>
        /// <value>Height of the image.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public int Height => GetValue("Height").ToStruct<int>(0);
        void SetHeight(int value) => SetValue("Height", value);

        /// <summary>
        /// Gets the byte order.
        /// </summary>
        /// <value>Byte order.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public ByteOrder ByteOrder => (ByteOrder)GetValue("ByteOrder").ToStruct<int>(0);
        /// <summary>
        /// Stored as an int to match the int read in the ByteOrder getter and the Integer type
        /// declared for it in EnumerateProperties.
        /// </summary>
        void SetByteOrder(ByteOrder value) => SetValue("ByteOrder", (int)value);

        /// <summary>
        /// Base descriptors come first, so the ones inherited from FileTypePackage keep their place
        /// ahead of the image ones.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            foreach (var item in base.FetchKnownPropertyDescriptors()) yield return item;

            yield return new PropertyDescriptor("Width", Tags.PropertyType.Measure);
            yield return new PropertyDescriptor("Height", Tags.PropertyType.Measure);

            // ByteOrder is read-only and integer-typed, paired with an interpreter built from the
            // ByteOrder enum type.
            yield return new PropertyDescriptor("ByteOrder",
                MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(ByteOrder)));
        }
    }
}
