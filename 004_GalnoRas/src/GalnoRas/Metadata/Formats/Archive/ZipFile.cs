using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Archive
{
    /// <summary>
    /// Represents metadata of a file stored in a zip archive.
    /// </summary>
    /// <seealso cref="CustomPackage" />
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ZipFile : CustomPackage
    {
        /// <summary>
        /// Sizes arrive as ulong but are stored as long; the getters cast back, so the full ulong
        /// range survives.
        /// </summary>
        internal ZipFile(string name, byte[] rawName, ZipCompressionMethod compressionMethod, ulong compressedSize, ulong uncompressedSize, int flags, DateTime modificationDateTime)
            : base(MetadataType.Zip)
        {
            // Negative flags are rejected, so the stored Flags value is never below zero.
            if (flags < 0)
                throw new ArgumentOutOfRangeException("flags", flags, "The Flags property should be a positive number");
 
            SetValue("Name", name);
            SetValue("NameRawData", rawName);
            // Casting through ushort keeps the stored integer between 0 and 65535, and
            // CompressionMethod reverses the same casts.
            SetValue("CompressionMethod", (int) (ushort)compressionMethod);
            // A size above long.MaxValue is stored as a negative long; for example 2^63 is stored
            // as long.MinValue and CompressedSize reads it back as 2^63.
            SetValue("CompressedSize", (long) compressedSize);
            SetValue("UncompressedSize", (long) uncompressedSize);
            SetValue("Flags", flags);
            SetValue("ModificationDateTime", modificationDateTime);
        }

        /// <summary>
        /// Gets a compression method type.
        /// </summary>
        public ZipCompressionMethod CompressionMethod => (ZipCompressionMethod) (ushort) (GetValue("CompressionMethod").ToStruct<int>(0));

        /// <summary>
        /// Gets a compressed size in bytes.
        /// </summary>
        public ulong CompressedSize => (ulong) (GetValue("CompressedSize").ToStruct<long>(0));

        /// <summary>
        /// Gets the size of the uncompressed file in bytes.
        /// </summary>
        /// <value>The size of the uncompressed file in bytes.</value>
        public ulong UncompressedSize => (ulong) (GetValue("UncompressedSize").ToStruct<long>(0));

        /// <summary>
        /// Gets a bit flags of the zip file.
        /// </summary>
        public int Flags => GetValue("Flags").ToStruct<int>(0);

        /// <summary>
        /// Gets a zip file name.
        /// </summary>
        public string Name => GetValue("Name").ToClass<string>();

        /// <summary>
        /// Gets a zip file name raw data array.
        /// </summary>
        public byte[] RawName => GetValue("NameRawData").ToArray<byte>();

        /// <summary>
        /// Gets a date time of the last zip file modification.
        /// </summary>
        public DateTime ModificationDateTime => GetValue("ModificationDateTime").ToStruct(DateTime.MinValue);

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Only CompressionMethod gets a descriptor here. It is read-only, and its integer
            // value is shown through the ZipCompressionMethod enum.
            yield return new PropertyDescriptor("CompressionMethod", MetadataPropertyType.Integer, PropertyAccessLevels.Read,
                new EnumValueInterpreter2(typeof(ZipCompressionMethod)));
        }
    }
}
