/*
 * Picks the concrete TIFF stream reader or writer from two switches: BigTiff versus classic
 * layout, then BigEndian versus any other byte order. Each method returns the shared base type, so
 * callers stay unaware of the variant. Readers can wrap either a StreamContainer or a slice of a
 * byte array.
 */
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement.BigTiff;

namespace SelneNo.FileFormats.Tiff.FileManagement
{
	public static class TiffStreamFactory
	{
		public static TiffStreamWriter GetTiffWriter(StreamContainer stream, TiffByteOrder byteOrder, bool isBigTiff = false)
		{
			if (isBigTiff)
			{
				// Only BigEndian selects the BE class, and every other byte-order value falls to
				// BigTiffWriter. The same test order repeats in each method below.
				if (byteOrder != TiffByteOrder.BigEndian)
				{
					return new BigTiffWriter(stream);
				}
				return new BigTiffWriterBE(stream);
			}
			// Classic TIFF follows the same rule: any byte order other than BigEndian gets the
			// base TiffStreamWriter.
			if (byteOrder == TiffByteOrder.BigEndian)
			{
				return new TiffBigEndianStreamWriter(stream);
			}
			return new TiffStreamWriter(stream);
		}

		public static TiffStreamReader GetTiffReader(StreamContainer stream, TiffByteOrder byteOrder, bool isBigTiff = false)
		{
			if (isBigTiff)
			{
				if (byteOrder != TiffByteOrder.BigEndian)
				{
					return new BigTiffReader(stream);
				}
				return new BigTiffReaderBE(stream);
			}
			if (byteOrder == TiffByteOrder.BigEndian)
			{
				return new TiffBigEndianStreamReader(stream);
			}
			return new TiffStreamReader(stream);
		}

		/// <summary>
		/// The byte array, offset and length pass to the chosen reader unchanged, and nothing here
		/// checks their ranges.
		/// </summary>
		public static TiffStreamReader GetTiffReader(byte[] bytes, int bytesOffset, int dataLength, TiffByteOrder byteOrder, bool isBigTiff = false)
		{
			if (isBigTiff)
			{
				if (byteOrder != TiffByteOrder.BigEndian)
				{
					return new BigTiffReader(bytes, bytesOffset, dataLength);
				}
				return new BigTiffReaderBE(bytes, bytesOffset, dataLength);
			}
			if (byteOrder == TiffByteOrder.BigEndian)
			{
				return new TiffBigEndianStreamReader(bytes, bytesOffset, dataLength);
			}
			return new TiffStreamReader(bytes, bytesOffset, dataLength);
		}
	}
}
