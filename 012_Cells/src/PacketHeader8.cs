/// <summary>
/// Builds bodies for record type 282, either from a navigation item or as a fixed 7-byte default.
/// Byte 0 is followed by flags at bytes 1–2 and a 4-byte item index at bytes 3–6, then room of name
/// length*2+4 bytes for the cached name, which BinaryCodec.WriteString fills. The flag bits 1, 2,
/// 4, 8, 16, 32, 64 and 256 mark open, selected, checked, disabled, named, marked, expandable and
/// dirty. Byte 0 takes the first byte of the host value only when the index is -1. The other two
/// constructors write index -1, with byte 0 set to 1 or to the given byte.
/// </summary>
sealed class PacketHeader8 : RecordBase3
{
	internal PacketHeader8(NavigationItem item)
	{
		this.typeCode = (ushort)282;
		short flags;
		string name;
		int size = 7;
		int offset;
		ushort hostValue = item.Host.behr.brtr.aels;
		name = item.CachedName;
		if (name != null)
		{
			size += name.Length * 2 + 4;
		}
		this.bodyBytes = new byte[size];
		flags = 0;
		if (item.IsOpen())
		{
			flags |= (short)1;
		}
		if (item.IsSelected())
		{
			flags |= (short)2;
		}
		if (item.IsChecked())
		{
			flags |= (short)4;
		}
		if (item.IsDisabled())
		{
			flags |= (short)8;
		}
		if (item.CachedName != null)
		{
			flags |= (short)16;
		}
		if (item.IsMarked)
		{
			flags |= (short)32;
		}
		if (item.IsExpandable)
		{
			flags |= (short)64;
		}
		if (item.IsDirty)
		{
			flags |= (short)256;
		}
		if (item.GetItemIndex() == -1)
		{
			System.Array.Copy((System.Array)System.BitConverter.GetBytes(hostValue), 0, (System.Array)this.bodyBytes, 0, 1);
		}
		System.Array.Copy((System.Array)System.BitConverter.GetBytes(flags), 0, (System.Array)this.bodyBytes, 1, 2);
		System.Array.Copy((System.Array)System.BitConverter.GetBytes(item.GetItemIndex()), 0, (System.Array)this.bodyBytes, 3, 4);
		offset = 7;
		name = item.CachedName;
		if (name != null)
		{
			offset = BinaryCodec.WriteString(this.bodyBytes, offset, name);
		}
	}
	internal PacketHeader8(bool value)
	{
		this.typeCode = (ushort)282;
		this.bodyBytes = new byte[7];
		this.bodyBytes[0] = 1;
		System.Array.Copy((System.Array)System.BitConverter.GetBytes(-1), 0, (System.Array)this.bodyBytes, 3, 4);
	}
	internal PacketHeader8(byte value)
	{
		this.typeCode = (ushort)282;
		this.bodyBytes = new byte[7];
		this.bodyBytes[0] = value;
		System.Array.Copy((System.Array)System.BitConverter.GetBytes(-1), 0, (System.Array)this.bodyBytes, 3, 4);
	}
}
