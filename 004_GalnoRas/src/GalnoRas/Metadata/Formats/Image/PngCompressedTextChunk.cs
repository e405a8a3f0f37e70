using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents in-file compressed text metadata chunk of PNG image.
    /// </summary>
    /// <seealso cref="PngTextChunk" />
    [ComVisible(false)]
    public class PngCompressedTextChunk : PngTextChunk
    {
        /// <summary>
        /// Gets the compression method.
        /// </summary>
        /// <value>Compression method.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public PngCompressionMethod CompressionMethod => (PngCompressionMethod)GetValue("CompressionMethod").ToStruct<int>(0);
        /// <summary>
        /// Stored as an int to match the getter's int read and the Integer descriptor. Being
        /// internal, it is set only within this assembly.
        /// </summary>
        internal void StoreCompressionMethod(PngCompressionMethod value) => SetValue("CompressionMethod", (int)value);

        /// <summary>
        /// Base descriptors are yielded first, so the inherited text properties keep their order.
        /// CompressionMethod is added as read-only.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            foreach (var item in base.FetchKnownPropertyDescriptors()) yield return item;

            yield return new PropertyDescriptor("CompressionMethod",
                MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(PngCompressionMethod)));
        }
    }
}
