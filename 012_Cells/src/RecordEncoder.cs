/*
 * Packs a RecordSource into a byte buffer: a 4-byte color value, then buqw, then the header's
 * avbd.
 */
using System;

internal sealed class RecordEncoder : HeaderBase
{
	internal RecordEncoder(RecordSource a)
	{
		RecordHeader header = a.buqu;
		buis = 644;
		int num = a.buqw.Length;
		int num2 = ((header.avbd == null) ? 0 : header.avbd.Length);
		// Sized as 12 bytes plus two per element of each array, with a null avbd counted as zero;
		// 3 and 2 elements give 22 bytes.
		buir = new byte[12 + num * 2 + num2 * 2];
		Array.Copy(BitConverter.GetBytes(ColorFormatter.asti(header.avbe)), 0, buir, 0, 4);
		int startIndex = 4;
		startIndex = BufferWriter.bduf(buir, startIndex, a.buqw);
		_ = BufferWriter.bdue(buir, startIndex, header.avbd);
	}
}
