/// <summary>
/// For JPEG and old-style JPEG TIFF compression, requires three equal bits-per-sample values from 2
/// to 8, returning false when silent and throwing otherwise; passing images then go through the
/// base validation.
/// </summary>
internal sealed class JpegSampleChecker : TiffImageValidator, IValidatable
{
	public JpegSampleChecker(ImageSource source)
		: base(source)
	{
	}

	public override bool Validate(bool silent)
	{
		if (compression == TiffCompression.Jpeg || compression == TiffCompression.Ojpeg)
		{
			if (bitsPerSample.Length != 3 || bitsPerSample[0] != bitsPerSample[1] || bitsPerSample[0] != bitsPerSample[2] || bitsPerSample[0] < 2 || bitsPerSample[0] > 8)
			{
				if (silent)
				{
					return false;
				}
				throw new DecodeException(string.Format(StringTable.Get(2013420082), TiffImageValidator.FormatArray(bitsPerSample), photometric, compression), ErrorCode.PhotometricSppMismatch);
			}
		}
		return base.Validate(silent);
	}
}
