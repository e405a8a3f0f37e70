/*
 * Builds the byte payload for a record of kind 241 from a section header: a fixed 24-byte block of
 * counts and settings followed by six optional strings. The constructor sizes the record and
 * writes the payload at once, so a later header change needs another Prepare call.
 */
using System;

internal sealed class RecordEncoder2 : PayloadRecord
{
	private SectionHeader2 header;

	internal RecordEncoder2(SectionHeader2 header)
	{
		SetKind(241);
		this.header = header;
		Prepare();
	}

	internal void Prepare()
	{
		// 24 is the fixed block: kind, three lengths, revision, two counts, options, flags and
		// three more lengths, two bytes each.
		int num = 24;
		num += StringCodec.afhn(header.Title);
		num += StringCodec.afhn(header.Author);
		num += StringCodec.afhn(header.Description);
		num += StringCodec.afhn(header.aoer);
		num += StringCodec.afhn(header.aoes);
		num += StringCodec.afhn(header.Checksum);
		SetSize((short)num);
		payload = new byte[GetSize()];
		WritePayload();
	}

	private void WritePayload()
	{
		int num = 0;
		Array.Copy(BitConverter.GetBytes(header.Kind), 0, payload, num, 2);
		num += 2;
		// A null string is written with length -1 and its text is skipped later.
		Array.Copy(BitConverter.GetBytes((short)((header.Title != null) ? header.Title.Length : (-1))), 0, payload, num, 2);
		Array.Copy(BitConverter.GetBytes((short)((header.Author != null) ? header.Author.Length : (-1))), 0, payload, 2 + num, 2);
		Array.Copy(BitConverter.GetBytes((short)((header.Description != null) ? header.Description.Length : (-1))), 0, payload, 4 + num, 2);
		num += 6;
		Array.Copy(BitConverter.GetBytes(header.Revision), 0, payload, num, 2);
		CacheItemStore store = header.Owner.amos();
		// Both counts are 0 when the store is empty; a negative first count falls back to the
		// store count and a negative second count to 1.
		int num2 = (store.cbmm() != 0) ? header.Owner.amll : 0;
		int num3 = (store.cbmm() != 0) ? header.Owner.amlm : 0;
		if (num2 < 0)
		{
			num2 = store.cbmm();
		}
		if (num3 < 0)
		{
			num3 = 1;
		}
		Array.Copy(BitConverter.GetBytes((short)num2), 0, payload, 2 + num, 2);
		Array.Copy(BitConverter.GetBytes((short)num3), 0, payload, 4 + num, 2);
		num += 6;
		ushort value = header.Options;
		if (store.cbmm() <= 1)
		{
			// With one store item or fewer, the mask 65521 clears bits 1 to 3 of the options.
			value &= 65521;
		}
		Array.Copy(BitConverter.GetBytes(value), 0, payload, num, 2);
		Array.Copy(BitConverter.GetBytes(header.Flags), 0, payload, 2 + num, 2);
		num += 4;
		Array.Copy(BitConverter.GetBytes((short)((header.aoer != null) ? header.aoer.Length : (-1))), 0, payload, num, 2);
		Array.Copy(BitConverter.GetBytes((short)((header.aoes != null) ? header.aoes.Length : (-1))), 0, payload, 2 + num, 2);
		Array.Copy(BitConverter.GetBytes((short)((header.Checksum != null) ? header.Checksum.Length : (-1))), 0, payload, 4 + num, 2);
		num += 6;
		// Strings follow from offset 24 in the same order their lengths were written, and Prepare
		// sized the buffer for exactly these strings.
		if (header.Title != null)
		{
			num += StringCodec.afho(payload, num, header.Title);
		}
		if (header.Author != null)
		{
			num += StringCodec.afho(payload, num, header.Author);
		}
		if (header.Description != null)
		{
			num += StringCodec.afho(payload, num, header.Description);
		}
		if (header.aoer != null)
		{
			num += StringCodec.afho(payload, num, header.aoer);
		}
		if (header.aoes != null)
		{
			num += StringCodec.afho(payload, num, header.aoes);
		}
		if (header.Checksum != null)
		{
			num += StringCodec.afho(payload, num, header.Checksum);
		}
	}
}
