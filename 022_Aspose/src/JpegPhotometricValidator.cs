/*
 * Adds a check before the base TIFF option validation. For Jpeg or Ojpeg compression, it needs
 * exactly three equal bits-per-sample entries between 2 and 8. On a mismatch, ApplyFlag returns
 * false when flag is true and otherwise throws TiffImageException with PhotometricSppMismatch.
 * Every other case continues to the base ApplyFlag.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

internal sealed class JpegPhotometricValidator : TiffImageBase, IFlagHolder
{
	public JpegPhotometricValidator(TiffOptions options) : base(options)
	{
	}

	public override bool ApplyFlag(bool flag)
	{
		// For example, {8,8,8} passes, while {8,8,8,8}, {8,8,4} or {16,16,16} fail.
		if ((this.compression == TiffCompressions.Jpeg || this.compression == TiffCompressions.Ojpeg) && (this.bitsPerSample.Length != 3 || this.bitsPerSample[0] != this.bitsPerSample[1] || this.bitsPerSample[0] != this.bitsPerSample[2] || this.bitsPerSample[0] < 2 || this.bitsPerSample[0] > 8))
		{
			if (flag)
			{
				return false;
			}
			string message = string.Format(StringTable.DecodeString(2109679325), new object[]
			{
				TiffImageBase.FormatArray(this.bitsPerSample),
				this.photometric,
				this.compression
			});
			throw new TiffImageException(message, TiffOptionsError.PhotometricSppMismatch);
		}
		return base.ApplyFlag(flag);
	}
}
