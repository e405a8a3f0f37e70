/*
 * Serializes a NameEntry into the byte payload of a PayloadRecord of kind 24. The constructor
 * first sums the size from the entry's optional parts and then allocates the payload. It then
 * writes a 14-byte header, the name or the two-byte aghr form, the rest of bjds, and up to four
 * optional strings, each preceded by a flag byte.
 */
using Aspose.Cells;
using System;

internal sealed class NameTableEntry : PayloadRecord
{
	internal NameTableEntry(NameEntry entry)
	{
		SetKind(24);
		string text = entry.bjed();
		SetSize(14);
		// The size starts at the 14 header bytes. The first two bytes of bjds go into the header
		// at offset 4, so only Length - 2 is added for the rest of the array.
		if (entry.bjds() != null)
		{
			SetSize((short)((GetSize() + entry.bjds().Length - 2) & 0xFFFF));
		}
		if (entry.bjeo() == chz.aghr)
		{
			SetSize((short)((GetSize() + 2) & 0xFFFF));
		}
		else
		{
			// Each string costs one flag byte plus one byte per character when StringCodec.afho
			// accepts it, and two bytes per character otherwise. A three-character name accepted
			// by afho adds 4, giving 18 when there are no other parts.
			SetSize((short)((GetSize() + ((!StringCodec.afho(entry.bjed())) ? (1 + entry.bjed().Length * 2) : (1 + entry.bjed().Length))) & 0xFFFF));
		}
		if (entry.bjdt() != null)
		{
			SetSize((short)((GetSize() + ((!StringCodec.afho(entry.bjdt())) ? (1 + entry.bjdt().Length * 2) : (1 + entry.bjdt().Length))) & 0xFFFF));
		}
		if (entry.bjdu() != null)
		{
			SetSize((short)((GetSize() + ((!StringCodec.afho(entry.bjdu())) ? (1 + entry.bjdu().Length * 2) : (1 + entry.bjdu().Length))) & 0xFFFF));
		}
		if (entry.bjdv() != null)
		{
			SetSize((short)((GetSize() + ((!StringCodec.afho(entry.bjdv())) ? (1 + entry.bjdv().Length * 2) : (1 + entry.bjdv().Length))) & 0xFFFF));
		}
		if (entry.bjdw() != null)
		{
			SetSize((short)((GetSize() + ((!StringCodec.afho(entry.bjdw())) ? (1 + entry.bjdw().Length * 2) : (1 + entry.bjdw().Length))) & 0xFFFF));
		}
		payload = new byte[GetSize()];
		Array.Copy(BitConverter.GetBytes(entry.bjdr()), payload, 2);
		payload[2] = entry.bjdz();
		// Byte 3 holds 1 for the aghr form and otherwise the name's character count. Bytes 10 to
		// 13 hold the character counts of the four optional strings, or 0 when a string is absent.
		if (entry.bjeo() == chz.aghr)
		{
			payload[3] = 1;
		}
		else
		{
			payload[3] = (byte)entry.bjed().Length;
		}
		if (entry.bjds() != null)
		{
			Array.Copy(entry.bjds(), 0, payload, 4, 2);
		}
		Array.Copy(BitConverter.GetBytes(entry.bjep()), 0, payload, 8, 2);
		payload[10] = (byte)((entry.bjdt() != null) ? entry.bjdt().Length : 0);
		payload[11] = (byte)((entry.bjdu() != null) ? entry.bjdu().Length : 0);
		payload[12] = (byte)((entry.bjdv() != null) ? entry.bjdv().Length : 0);
		payload[13] = (byte)((entry.bjdw() != null) ? entry.bjdw().Length : 0);
		int offset = 14;
		// In the aghr form byte 14 stays zero and byte 15 takes bjer. Otherwise the name starts at
		// 14 with a flag that is 1 when afhp's byte count differs from the character count.
		if (entry.bjeo() == chz.aghr)
		{
			payload[15] = entry.bjer();
			offset = 16;
		}
		else
		{
			text = entry.bjed();
			if (text != string.Empty)
			{
				byte[] array = StringCodec.afhp(text);
				payload[offset++] = (byte)((array.Length != text.Length) ? 1 : 0);
				Array.Copy(array, 0, payload, offset, array.Length);
				offset += array.Length;
			}
			else
			{
				// An empty name writes only the zero flag, which matches the single byte the size
				// step added for it.
				payload[offset++] = 0;
			}
		}
		if (entry.bjds() != null)
		{
			Array.Copy(entry.bjds(), 2, payload, offset, entry.bjds().Length - 2);
			offset += entry.bjds().Length - 2;
		}
		if (entry.bjdt() != null)
		{
			text = entry.bjdt();
			byte[] array2 = StringCodec.afhp(text);
			payload[offset++] = (byte)((array2.Length != text.Length) ? 1 : 0);
			Array.Copy(array2, 0, payload, offset, array2.Length);
			offset += array2.Length;
		}
		if (entry.bjdu() != null)
		{
			text = entry.bjdu();
			byte[] array3 = StringCodec.afhp(text);
			payload[offset++] = (byte)((array3.Length != text.Length) ? 1 : 0);
			Array.Copy(array3, 0, payload, offset, array3.Length);
			offset += array3.Length;
		}
		if (entry.bjdv() != null)
		{
			text = entry.bjdv();
			byte[] array4 = StringCodec.afhp(text);
			payload[offset++] = (byte)((array4.Length != text.Length) ? 1 : 0);
			Array.Copy(array4, 0, payload, offset, array4.Length);
			offset += array4.Length;
		}
		if (entry.bjdw() != null)
		{
			text = entry.bjdw();
			byte[] array5 = StringCodec.afhp(text);
			payload[offset++] = (byte)((array5.Length != text.Length) ? 1 : 0);
			Array.Copy(array5, 0, payload, offset, array5.Length);
			offset += array5.Length;
		}
	}
}
