/*
 * Maps TIFF compression types to System.Drawing encoder values. The static constructor fills the
 * table once, before any member is used, with five entries.
 */
using System.Collections;

internal static class CompressionEncoderMap
{
	#region --- Constructors ---

	static CompressionEncoderMap()
	{
		// Hashtable.Add throws on a duplicate key, so each compression type can appear only once.
		// Lookups return object and need a cast.
		encoderValues = new Hashtable();
		encoderValues.Add(TiffCompressionType.None, System.Drawing.Imaging.EncoderValue.CompressionNone);
		encoderValues.Add(TiffCompressionType.Rle, System.Drawing.Imaging.EncoderValue.CompressionRle);
		encoderValues.Add(TiffCompressionType.Lzw, System.Drawing.Imaging.EncoderValue.CompressionLZW);
		encoderValues.Add(TiffCompressionType.Ccitt3, System.Drawing.Imaging.EncoderValue.CompressionCCITT3);
		encoderValues.Add(TiffCompressionType.Ccitt4, System.Drawing.Imaging.EncoderValue.CompressionCCITT4);
	}
	#endregion

	#region Fields

	private static readonly Hashtable encoderValues;
	#endregion
}
