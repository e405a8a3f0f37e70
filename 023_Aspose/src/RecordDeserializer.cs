/*
 * Reads one cell record from a binary stream into a new LayoutCell and replaces the context with
 * it. Fields come in fixed order: line, column, a 32-bit value stored through SetColor, alignment
 * flags, border, width, height, an optional rectangle, then UTF-16 text whose character count is
 * that 32-bit value.
 */
using System;
using System.IO;
using System.Text;

internal sealed class RecordDeserializer : StreamLoaderBase {
	
	public RecordDeserializer() {}
	
	internal override bool Read(ref ReadContext context, Stream stream) {		
		LayoutCell cell;

		BinaryReader br = new BinaryReader(stream);
		cell = new LayoutCell(context);
		
		cell.SetLine(br.ReadInt32());
		cell.SetColumn(br.ReadInt32());
		cell.SetColor(br.ReadUInt32());

		AlignmentKind alignment = (AlignmentKind)br.ReadUInt32();
		cell.SetAlignment(alignment);
		cell.SetBorder((BorderStyle)br.ReadUInt32());
		cell.SetWidth(br.ReadSingle());
		cell.SetHeight(br.ReadSingle());
		
		// The bounding rectangle is present in the stream only when the ETO_NO_RECT flag is clear;
		// reading it otherwise would misalign later fields.
		if ((alignment & AlignmentKind.ETO_NO_RECT) == 0) {
			cell.SetBrush((BoundingRect)(object)new RecordReader2().Read(br));
		}

		string text;
		// UTF-16 uses two bytes per character, so a count of 5 reads 10 bytes; widening to long
		// first keeps the product from overflowing.
		byte[] data = ReadCount(br, (long)cell.GetColor() * 2L);
		text = Encoding.Unicode.GetString(data);
		cell.SetLabel(text);
		cell.SetPayload(Encoding.Unicode.GetBytes(text));
		context = cell;
		
		return true;		
	}
	
	private static byte[] ReadCount(BinaryReader br, long count) {
		using (MemoryStream ms = new MemoryStream()) {
			while (count > 0) {
				// Reading in chunks of at most 81920 bytes keeps each allocation bounded even when
				// the count is huge.
				int want = (int)Math.Min(count, 81920L);
				byte[] chunk = br.ReadBytes(want);
				ms.Write(chunk, 0, chunk.Length);
				count -= chunk.Length;
				// A short chunk means the stream ended, so the loop stops and returns what it has
				// instead of throwing, leaving the text shorter than declared.
				if (chunk.Length < want) {
					break;
				}
			}
			return ms.ToArray();
		}
	}
}
