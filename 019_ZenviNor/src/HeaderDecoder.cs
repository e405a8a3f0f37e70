/// <summary>
/// Decodes at least six big-endian bytes: an unsigned 32-bit fixed-point tolerance at offset 0 and
/// a 16-bit mode at offset 4, returned as TolerancePresetOptions.
/// </summary>
[StringValue]
internal sealed class HeaderDecoder : IBlobDecoder
{
	[System.Runtime.CompilerServices.SpecialName]
	public int GetVersion()
	{
		return 1009;
	}

	public BinaryRecord Decode(byte[] bytes)
	{
		FixedPoint tolerance;
		EntityRef mode;

		tolerance = new FixedPoint((long)BigEndianConverter.ReadUInt32BigEndian(bytes, 0));
		mode = (EntityRef)BigEndianConverter.ReadUInt16BigEndian(bytes, 4);

		TolerancePresetOptions options = new TolerancePresetOptions();
		options.SetTolerance(tolerance.ToDouble());
		options.SetMode(mode);

		return options;
	}
}
