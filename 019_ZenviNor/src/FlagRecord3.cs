/*
 * Binary record at level 1022 whose three-byte body is the mode code as a big-endian 16-bit value,
 * followed by one byte that is 1 when enabled and 0 otherwise.
 */
using ZenviNor;

[StringValue]
internal sealed class FlagRecord3 : BinaryRecord
{
	private short modeCode;

	private bool isEnabled;

	public FlagRecord3()
	{
		Level = 1022;
	}

	/// <summary>
	/// Must match the bytes written below: two for the mode code plus one for the flag.
	/// </summary>
	public override int GetBodyLength()
	{
		return 3;
	}

	public override int GetFlags()
	{
		return 6;
	}

	public short GetModeCode()
	{
		return modeCode;
	}

	public void SetModeCode(short value)
	{
		modeCode = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer stream)
	{
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetModeCode()));
		stream.WriteByte((byte)(GetIsEnabled() ? 1u : 0u));
	}
}
