/// <summary>
/// A fixed NamedFormat with pixel snapping on, a real-number token of 1.0 and the default
/// ArrayBuilder.
/// </summary>
internal sealed class DefaultDimension : NamedFormat
{
	internal DefaultDimension()
		: base(StringTable.GetString(1247207741), preferPixelSnapping: true, new RealNumberToken(1.0), ArrayBuilder.Default)
	{
	}
}
