/// <summary>
/// For JPEG and OJPEG compression, requires exactly three samples of equal width from 2 to 8 bits,
/// such as {8, 8, 8}. Sets like {8, 8} or {8, 8, 16} fail, returning false when silent and throwing
/// otherwise. Passing cases go on to the base check.
/// </summary>
internal sealed class TiffPhotometricValidator : TiffOptionsValidator, IFlagQuery
{
	public override bool Check(bool silent)
	{
		if (this.Compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Jpeg || this.Compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg)
		{
			if (this.BitsPerSample.Length != 3 || !(BitsPerSample[0] == BitsPerSample[1] && BitsPerSample[0] == BitsPerSample[2] && BitsPerSample[0] >= 2 && BitsPerSample[0] <= 8))
			{
				if (silent)
				{
					return false;
				}
				throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringDecoder.DecodeString(312902098), TiffOptionsValidator.FormatSamples(BitsPerSample), Photometric, Compression), SelneNo.ImageOptions.TiffOptionsError.PhotometricSppMismatch);
			}
		}
		return base.Check(silent);
	}
}
