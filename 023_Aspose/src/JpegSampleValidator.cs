/// <summary>
/// Adds a JPEG check before the base validation: with Jpeg or Ojpeg compression, bits per sample
/// must be three equal values from 2 to 8, so {8,8,8} passes while {8,8,16} or {1,1,1} fails; a
/// failure returns false when errors are ignored, otherwise throws a PhotometricSppMismatch error.
/// </summary>
internal sealed class JpegSampleValidator : ImageFormatValidator, IImageValidator
{
	public JpegSampleValidator(CompressionOptions properties)
		: base(properties)
	{
	}

	public override bool ValidateSettings(bool ignoreErrors)
	{
		if ((this.compression == CompressionType.Jpeg || this.compression == CompressionType.Ojpeg) && (this.bitsPerSample.Length != 3 || this.bitsPerSample[0] != this.bitsPerSample[1] || this.bitsPerSample[0] != this.bitsPerSample[2] || this.bitsPerSample[0] < 2 || this.bitsPerSample[0] > 8))
		{
			if (ignoreErrors)
			{
				return false;
			}
			throw new DetailedException(string.Format(ResourceCache.Lookup(596793740), ImageFormatValidator.FormatArray(this.bitsPerSample), this.photometric, this.compression), ErrorCode2.PhotometricSppMismatch);
		}
		return base.ValidateSettings(ignoreErrors);
	}
}
