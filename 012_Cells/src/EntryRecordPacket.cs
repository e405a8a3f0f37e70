/*
 * Packs an entry into a kind-425 record. The payload holds fixed-position numeric fields, a
 * 16-byte ToByteArray value, two flag words built from the entry's boolean and enum accessors, and
 * finally the encoded name. Its size is 53 bytes plus the encoded name length.
 */
using System;

internal sealed class EntryRecordPacket : PayloadRecord
{

	internal EntryRecordPacket()
	{
		this.SetKind(425);
	}

	internal void WriteEntry(iwf entry)
	{
		byte[] nameBytes = StringCodec.afhp(entry.buco);
		this.SetSize((short)(53 + nameBytes.Length));
		this.payload = new byte[(int)this.GetSize()];
		// Bytes 0-3 stay zero. bucf copies only the first 2 bytes of its encoding into a 4-byte
		// slot.
		int offset = 4;
		Array.Copy(BitConverter.GetBytes(entry.bucf), 0, this.payload, offset, 2);
		offset += 4;
		Array.Copy(entry.bucg.ToByteArray(), 0, this.payload, offset, 16);
		offset += 16;
		Array.Copy(BitConverter.GetBytes(entry.buch), 0, this.payload, offset, 4);
		Array.Copy(BitConverter.GetBytes(entry.buci), 0, this.payload, offset + 4, 4);
		Array.Copy(BitConverter.GetBytes(entry.bucj), 0, this.payload, offset + 8, 4);
		Array.Copy(BitConverter.GetBytes(entry.buck), 0, this.payload, offset + 12, 4);
		offset += 16;
		Array.Copy(BitConverter.GetBytes(entry.bucm), 0, this.payload, offset, 2);
		offset += 2;
		// Each accessor sets one bit. For the two enums, only ShowIndicator/ShowAll and
		// HideAll/ShowPlaceholders set bits, and any other value leaves them clear. The word is
		// written as 2 bytes at offset 42 within a 4-byte slot.
		int flags = 0;
		if (entry.bucp())
		{
			flags |= 1;
		}
		if (entry.bucq())
		{
			flags |= 2;
		}
		switch (entry.bucr())
		{
		case dvc.ShowIndicator:
			flags |= 4;
			break;
		case dvc.ShowAll:
			flags |= 8;
			break;
		}
		if (entry.bude())
		{
			flags |= 16;
		}
		if (entry.bucs())
		{
			flags |= 32;
		}
		if (entry.buct())
		{
			flags |= 64;
		}
		if (entry.budd())
		{
			flags |= 128;
		}
		switch (entry.bucu())
		{
		case cfs.HideAll:
			flags |= 256;
			break;
		case cfs.ShowPlaceholders:
			flags |= 512;
			break;
		}
		if (entry.bucv())
		{
			flags |= 1024;
		}
		if (entry.bucw())
		{
			flags |= 2048;
		}
		if (entry.bucx())
		{
			flags |= 4096;
		}
		if (entry.bucy())
		{
			flags |= 8192;
		}
		if (entry.bucz())
		{
			flags |= 16384;
		}
		if (entry.buda())
		{
			flags |= 32768;
		}
		Array.Copy(BitConverter.GetBytes(flags), 0, this.payload, offset, 2);
		offset += 4;
		flags = 0;
		if (entry.budb())
		{
			flags |= 1;
		}
		if (entry.budc())
		{
			flags |= 2;
		}
		Array.Copy(BitConverter.GetBytes(flags), 0, this.payload, offset, 2);
		offset += 2;
		Array.Copy(BitConverter.GetBytes(entry.bucn), 0, this.payload, offset, 2);
		offset += 2;
		// The name starts at offset 50, after the second flag word at 46 and bucn at 48.
		StringCodec.afhn(this.payload, offset, nameBytes, entry.buco);
	}
}
