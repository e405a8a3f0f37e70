/*
 * Parses a byte-keyed two-level character map laid out like a TrueType cmap format 2 subtable and
 * maps character codes to glyph indexes. VisitBlock must run first, because it fills indexArray,
 * subHeaders and the glyphsIndex window that the lookup method indexes. ResolveReference then
 * sends every 16-bit code through that lookup and collects each positive result into an
 * EncodingTable.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class CmapSubtable : GlyphCodeEntry
{
	public CmapSubtable(ushort platformId, ushort encodingId, DataBlockWriter fontSfntTable)
		: base(platformId, encodingId, fontSfntTable)
	{
	}

	internal override void VisitBlock(EndianBinaryReader reader)
	{
		reader.ReadUInt16();
		reader.ReadUInt16();

		Dictionary<int, object> segCountMap = new Dictionary<int, object>();

		for (int i = 0; i < 256; i++)
		{
			indexArray[i] = reader.ReadUInt16();

			segCountMap[indexArray[i]] = null;
		}

		// One subheader is read for each distinct key value found in indexArray.
		subHeaders = new Segment[segCountMap.Count];

		// Starts high so the loop below can lower it to the smallest entry start.
		subHeadersStart = reader.GetBaseStream().Length - 1;
		long glyphEnd = 0;
		for (int i = 0; i < subHeaders.Length; i++)
		{
			subHeaders[i] = new Segment();
			subHeaders[i].startCode = reader.ReadUInt16();
			subHeaders[i].entryCount = reader.ReadUInt16();
			subHeaders[i].idDelta = reader.ReadInt16();
			subHeaders[i].idRangeOffset = reader.ReadUInt16();
			subHeaders[i].glyphOffset = reader.GetBaseStream().Position - 2;

			// idRangeOffset counts from the start of its own word, two bytes back. Each entry
			// is two bytes.
			long glyphStart = subHeaders[i].glyphOffset + subHeaders[i].idRangeOffset;
			// Example: an idRangeOffset word at 520 holding 10, with entryCount 3, puts the
			// entries at 530 to 535 and the end at 536.
			long glyphEndTmp = glyphStart + subHeaders[i].entryCount * 2;

			if (glyphStart < subHeadersStart)
				subHeadersStart = glyphStart;

			if (glyphEndTmp > glyphEnd)
				glyphEnd = glyphEndTmp;
		}

		glyphEnd = Math.Min(glyphEnd, reader.GetBaseStream().Length);

		// One window spans the entries of every subheader, clamped to the end of the stream and to
		// zero length.
		glyphsIndex = new ushort[Math.Max(0L, glyphEnd - subHeadersStart) / 2];

		reader.GetBaseStream().Seek(subHeadersStart, System.IO.SeekOrigin.Begin);

		for (long i = 0; i < glyphsIndex.Length; i++)
		{
			glyphsIndex[i] = reader.ReadUInt16();
		}

		base.VisitBlock(reader);
	}

	public override int __n9239fa412b6fa6567ddce7e7(int charCode)
	{
		int glyphIndex;
		byte[] firstBytes = charCode > 0xFF ? new byte[] { (byte)(charCode >> 8), (byte)charCode } : new byte[] { (byte)charCode, 0 };
		if (!NeedsEncoding())
			firstBytes = EncodeCharacter(charCode);
		byte firstByte = firstBytes[0];
		int firstIndexValue, indexValue;
		if (firstBytes.Length > 1)
		{
			// Key / 8 picks the subheader, and key 0 marks a one-byte code looked up by its first
			// byte in subheader 0. Example: 0x8140 with indexArray[0x81] = 8 uses subheader 1 and
			// byte 0x40.
			firstIndexValue = indexArray[firstByte] / 8;
			if (firstIndexValue == 0)
				indexValue = firstByte;
			else
				indexValue = firstBytes[1];
		}
		else
		{
			indexValue = firstByte;
			firstIndexValue = 0;
		}
		if (firstIndexValue < 0 || firstIndexValue >= subHeaders.Length)
			return 0;
		Segment sunHeader = subHeaders[firstIndexValue];
		if (sunHeader.startCode <= indexValue && indexValue < sunHeader.startCode + sunHeader.entryCount)
		{//							difference from subHeader start					
			// Turns the entry's stream position into a glyphsIndex slot, since glyphsIndex[0] sits
			// at subHeadersStart.
			long glyphPosition = (sunHeader.glyphOffset + sunHeader.idRangeOffset - subHeadersStart) / 2 + (indexValue - sunHeader.startCode);
			if (glyphPosition < 0 || glyphPosition >= glyphsIndex.Length)
				return 0;
			glyphIndex = glyphsIndex[glyphPosition];
			// Zero stays zero as the no-glyph result, while other values are shifted by idDelta
			// and reduced modulo 65536.
			if (glyphIndex != 0)
				glyphIndex += sunHeader.idDelta;
			glyphIndex %= 65536;
			return glyphIndex;
		}
		return 0;
	}

	private struct Segment
	{
		public ushort startCode;

		public ushort entryCount;

		public short idDelta;

		public ushort idRangeOffset;

		public long glyphOffset;
	}

	int[] indexArray = new int[256];

	Segment[] subHeaders;

	ushort[] glyphsIndex;

	long subHeadersStart;

	internal override EncodingTable ResolveReference(SparseTable
		tableManager)
	{
		EncodingTable ranges = new EncodingTable
			(((ObjectRecordCollection)GetCodec()).HasRecords());

		for (int j = 0; j <= 65535; j++)
		{
			int num = __n9239fa412b6fa6567ddce7e7(j);
			if (num > 0)
			{
				IntValueQuad range;
				IndexedOffset2 tableSectionBounds = tableManager.GetEntry(num);
				range = new IntValueQuad((char)j, num, tableSectionBounds.index, tableSectionBounds.offset);
				ranges.Add(range);
				if (range.GetSecondValue() == 0)
					ranges.SetDefault(range);
			}
			if (j >= 65535) break;
		}
		return ranges;
	}
}
