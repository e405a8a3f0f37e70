/// <summary>
/// Record tagged BoxType.rloc that reads two 32-bit values after the base record, X resolution then
/// Y; ToDisplayString joins them with decoded separators.
/// </summary>
internal sealed class ResolutionRecord : FlaggedRecord
{
	public uint XResolution;

	public uint YResolution;

	public ResolutionRecord(BitStreamReader reader, ulong opCodeSize)
		: base(reader, BoxType.rloc, opCodeSize)
	{
		XResolution = (uint)reader.ReadBits(32);
		YResolution = (uint)reader.ReadBits(32);
	}

	public string ToDisplayString()
	{
		return $"{BoxType}{StringDecoder.DecodeString(312672118)}{XResolution}{StringDecoder.DecodeString(312672000)}{YResolution}";
	}
}
