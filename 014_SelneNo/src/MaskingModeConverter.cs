/// <summary>
/// Maps the three lock modes to decoded text keys and back, using the same key for each mode in
/// both directions.
/// </summary>
internal sealed class MaskingModeConverter : ValueConverter<RasterImageArgb32PixelProcessingLockMode>
{
	public override string Encode(RasterImageArgb32PixelProcessingLockMode mode)
	{
		switch (mode)
		{
		case RasterImageArgb32PixelProcessingLockMode.None:
			return StringDecoder.DecodeString(312701224);
		case RasterImageArgb32PixelProcessingLockMode.Read:
			return StringDecoder.DecodeString(312701236);
		case RasterImageArgb32PixelProcessingLockMode.Write:
			return StringDecoder.DecodeString(312701122);
		}

		// Any other mode value, such as an undefined cast integer, throws.
		throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
	}

	public override bool TryParse(string value, out RasterImageArgb32PixelProcessingLockMode result)
	{
		// Input is lowercased before comparison with the keys; a null value throws on this call.
		string lowered = value.ToLower();
		if (lowered == StringDecoder.DecodeString(312701224))
		{
			result = RasterImageArgb32PixelProcessingLockMode.None;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312701236))
		{
			result = RasterImageArgb32PixelProcessingLockMode.Read;
			return true;
		}
		if (lowered == StringDecoder.DecodeString(312701122))
		{
			result = RasterImageArgb32PixelProcessingLockMode.Write;
			return true;
		}

		// Text matching no key throws instead of returning false.
		throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
	}
}
