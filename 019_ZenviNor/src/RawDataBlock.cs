/*
 * Holds a raw byte payload under level 1072 with constant flags 8, and writes the bytes unchanged
 * as its body.
 */
using ZenviNor;

[StringValue]
internal sealed class RawDataBlock : BinaryRecord
{
	private byte[] data;

	public RawDataBlock()
	{
		set_Level(1072);
	}

	public override int GetBodyLength()
	{
		if (GetData() != null)
		{
			return GetData().Length;
		}
		// A null payload is replaced by a one-byte array, so the reported length and the bytes
		// written agree.
		SetData(new byte[1]);
		return 1;
	}

	public override int GetFlags()
	{
		return 8;
	}

	public byte[] GetData()
	{
		return data;
	}

	public void SetData(byte[] value)
	{
		data = value;
	}

	protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer stream)
	{
		stream.Write(GetData());
	}
}
