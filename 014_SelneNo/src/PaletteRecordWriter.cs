/// <summary>
/// Builds a palette payload: a fixed four-byte big-endian tag, then three bytes per color.
/// </summary>
internal sealed class PaletteRecordWriter : SerializableBlock
{
	private SelneNo.IColorPalette palette;
	public PaletteRecordWriter(SelneNo.IColorPalette palette)
	{
		this.palette = palette;
	}
	public SelneNo.IColorPalette GetPalette()
	{
		return this.palette;
	}
	public void SetPalette(SelneNo.IColorPalette palette)
	{
		this.palette = palette;
	}
	protected override byte[] GetPayload()
	{
		SelneNo.IColorPalette brxqr = this.palette;
		// The buffer is sized from EntriesCount, so the enumeration must yield no more colors than
		// that.
		byte[] result = new byte[4 + brxqr.EntriesCount * 3];
		ByteOrderConverter.WriteUInt32BigEndian(1347179589u, result, 0);
		int nn = 4;
		foreach (int argb in PaletteUtils.EnumerateColors(brxqr))
		{
			// Alpha is dropped; 0xFF102030 writes 0x10, 0x20, 0x30.
			byte r = (byte)(argb >> 16);
			byte g = (byte)(argb >> 8);
			byte b = (byte)argb;
			result[nn++] = r;
			result[nn++] = g;
			result[nn++] = b;
		}
		return result;
	}
}
