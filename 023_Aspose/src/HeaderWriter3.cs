/// <summary>
/// Writes a font description as its numeric fields, four single-byte fields and one nested value,
/// then the face name.
/// </summary>
internal sealed class HeaderWriter3 : PixelWriterBase
{
	public HeaderWriter3()
	{
	}

	internal override void Write(System.IO.BinaryWriter writer, Record4 record)
	{
		FontFactory mA = (FontFactory)(object)record;
		writer.Write(mA.d());
		writer.Write(mA.v());
		writer.Write(mA.c());
		writer.Write(mA.t());
		writer.Write(mA.n());
		writer.Write(mA.jgo());
		writer.Write(mA.jgv());
		writer.Write(mA.jgw());
		writer.Write((byte)mA.jgp());
		writer.Write((byte)mA.jgq());
		writer.Write((byte)mA.jgr());
		writer.Write((byte)mA.jgs());
		writer.Write(mA.jgt().d());
		// The face name gets a fixed 64-byte UTF-16 block, room for 32 characters; shorter names
		// are zero-padded.
		byte[] value = new byte[64];
		System.Text.Encoding.Unicode.GetBytes(mA.jgu(), 0, System.Math.Min(mA.jgu().Length, 32), value, 0);
		writer.Write(value);
	}
}
