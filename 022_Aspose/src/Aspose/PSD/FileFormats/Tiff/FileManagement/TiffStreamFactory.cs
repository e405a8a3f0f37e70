using System;

namespace Aspose.PSD.FileFormats.Tiff.FileManagement
{
    /// <summary>
    /// Tiff stream wrapper factory.
    /// </summary>
    public static class TiffStreamFactory
    {
        /// <summary>
        /// Gets the stream writer.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="byteOrder">The tiff byte order.</param>
        /// <returns>TiffStreamWriter implementation specific to stream format.</returns>
        public static TiffStreamWriter GetTiffWriter(StreamContainer stream, Enums.TiffByteOrder byteOrder)
        {
            TiffStreamWriter writer;
            // Only BigEndian gets the big-endian writer. Every other enum value falls through to
            // the base writer.
            if (byteOrder == Enums.TiffByteOrder.BigEndian)
                writer = new TiffBigEndianStreamWriter(stream);
            else 
                writer = new TiffStreamWriter(stream);
            return writer;
        }

        /// <summary>
        /// Gets the stream reader.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="byteOrder">The tiff byte order.</param>
        /// <returns>TiffStreamReader implementation specific to stream format.</returns>
        public static TiffStreamReader GetTiffReader(StreamContainer stream, Enums.TiffByteOrder byteOrder)
        {
            TiffStreamReader reader;
            // Only BigEndian selects the big-endian reader; any other byte order value uses the
            // base reader.
            if (byteOrder == Enums.TiffByteOrder.BigEndian)
                reader = new TiffBigEndianStreamReader(stream);
            else
                reader = new TiffStreamReader(stream);
            return reader;
        }

        /// <summary>
        /// Gets the stream reader.
        /// </summary>
        /// <param name="bytes">The bytes array.</param>
        /// <param name="bytesOffset">The bytes offset.</param>
        /// <param name="dataLength">Length of the data.</param>
        /// <param name="byteOrder">The tiff byte order.</param>
        /// <returns>TiffStreamReader implementation specific to the byte order.</returns>
        public static TiffStreamReader GetTiffReader(Byte[] bytes, Int32 bytesOffset, Int32 dataLength, Enums.TiffByteOrder byteOrder)
        {
            TiffStreamReader reader;
            // bytesOffset and dataLength are passed on unchanged, so the chosen reader sees only
            // that slice of the array.
            if (byteOrder == Enums.TiffByteOrder.BigEndian)
                reader = new TiffBigEndianStreamReader(bytes, bytesOffset, dataLength);
            else
                reader = new TiffStreamReader(bytes, bytesOffset, dataLength);
            return reader;
        }
    }
}
