/*
 * Chooses the reader or writer class that matches a file's byte order and whether it is BigTIFF.
 * Each method makes two choices: isBigTiff picks the BigTIFF or classic family, and then a
 * big-endian byte order picks the BE class. Any other byte order falls back to the little-endian
 * class. The reader has two overloads, one over a StreamContainer and one over a byte range.
 */
using SelneNo.FileFormats.Tiff.FileManagement.BigTiff;
using SelneNo.FileFormats.Tiff.Enums;

namespace SelneNo.FileFormats.Tiff.FileManagement
{
    public static class TiffStreamFactory
    {
        /// <summary>
        /// isBigTiff defaults to false, so callers get a classic TIFF writer unless they ask for
        /// BigTIFF.
        /// </summary>
        public static TiffStreamWriter GetTiffWriter(StreamContainer stream, TiffByteOrder byteOrder, bool isBigTiff = false)
        {
            TiffStreamWriter result;
            if (isBigTiff)
            {
                // Only TiffByteOrder.BigEndian selects the BE writer, and every other value yields
                // BigTiffWriter.
                result = ((byteOrder == TiffByteOrder.BigEndian) ? ((TiffStreamWriter)new BigTiffWriterBE(stream)) : new BigTiffWriter(stream));
            }
            else
            {
                result = ((byteOrder == TiffByteOrder.BigEndian) ? ((TiffBigEndianStreamWriter)new TiffBigEndianStreamWriter(stream)) : new TiffStreamWriter(stream));
            }

            return result;
        }

        /// <summary>
        /// The reader choices mirror GetTiffWriter, so a file written with one byte order and
        /// isBigTiff setting is read back through the matching class.
        /// </summary>
        public static TiffStreamReader GetTiffReader(StreamContainer stream, TiffByteOrder byteOrder, bool isBigTiff = false)
        {
            TiffStreamReader result;
            if (isBigTiff)
            {
                result = ((byteOrder == TiffByteOrder.BigEndian) ? ((TiffStreamReader)new BigTiffReaderBE(stream)) : new BigTiffReader(stream));
            }
            else
            {
                result = ((byteOrder == TiffByteOrder.BigEndian) ? ((TiffBigEndianStreamReader)new TiffBigEndianStreamReader(stream)) : new TiffStreamReader(stream));
            }

            return result;
        }

        /// <summary>
        /// The bytes, bytesOffset and dataLength go unchanged to the chosen reader's constructor,
        /// so the same four-way choice works on data already in memory.
        /// </summary>
        public static TiffStreamReader GetTiffReader(byte[] bytes, int bytesOffset, int dataLength, TiffByteOrder byteOrder, bool isBigTiff = false)
        {
            TiffStreamReader result;
            if (isBigTiff)
            {
                result = ((byteOrder == TiffByteOrder.BigEndian) ? ((TiffStreamReader)new BigTiffReaderBE(bytes, bytesOffset, dataLength)) : new BigTiffReader(bytes, bytesOffset, dataLength));
            }
            else
            {
                // Any byte order other than BigEndian yields the base TiffStreamReader over the
                // byte range.
                result = ((byteOrder == TiffByteOrder.BigEndian) ? ((TiffBigEndianStreamReader)new TiffBigEndianStreamReader(bytes, bytesOffset, dataLength)) : new TiffStreamReader(bytes, bytesOffset, dataLength));
            }
            return result;
        }
    }
}
