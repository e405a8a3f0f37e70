/*
 * Rebuilds one section of a font program into a new byte array, keeping only the glyph programs
 * that the DrawContext marks as used. BuildSection reads the top dictionary and queues fragments:
 * copied spans, fixed values, opcodes, labels standing in for offsets, and padding slots patched
 * later. Each rewritten entry's data is appended after the dictionary together with a
 * LabelReference to its label. The fragment list, the start marker and the reader position are
 * shared state, so the helpers must run while BuildSection is building. The final bytes come from
 * three passes over the queue: Measure, then Resolve, then Write.
 */
using System.Collections;
using System.IO;

internal sealed class ByteCodeBuilder : ChecksumValidator
{
	private ArrayList fragments;
	private Marker start;
	[TrackedAttribute]
	private DrawContext usage;

	/// <summary>
	/// After base parsing, each block's glyph-program count is read at that block's offset.
	/// </summary>
	public ByteCodeBuilder(byte[] stream, DrawContext usage)
		: base(stream)
	{
		this.usage = usage;
		Parse();
		for (int i = 0; i < Blocks.Length; i++)
		{
			Seek(Blocks[i].GetCharStringsOffset());
			Blocks[i].SetCharStringsCount((int)Reader.ReadValue());
		}
	}

	public ByteCodeBuilder(BigEndianReader reader, int index, int count, DrawContext usage)
		: base(reader, index, count)
	{
		this.usage = usage;
		Parse();
		for (int i = 0; i < Blocks.Length; i++)
		{
			Seek(Blocks[i].GetCharStringsOffset());
			Blocks[i].SetCharStringsCount((int)Reader.ReadValue());
		}
	}

	public byte[] Build()
	{
		return BuildSection(0);
	}

	/// <summary>
	/// The header is copied unchanged, followed by a one-entry index whose offset slots are padding
	/// that BranchPatch fills in from the span between its markers.
	/// </summary>
	public byte[] BuildSection(int index)
	{
		BlockInfo block = Blocks[index];
		fragments = new ArrayList();
		start = new Marker();
		fragments.Add(start);
		fragments.Add(new RawSpan(Reader, 0, HeaderSize));

		WriteIndexHeader(1, 1);
		PatchableFragment nameEnd = new AlignmentPadding(1);
		fragments.Add(nameEnd);
		Marker nameStart = new Marker();
		fragments.Add(nameStart);
		fragments.Add(new RawSpan(Reader, NameOffsets[index], NameOffsets[index + 1] - NameOffsets[index]));
		fragments.Add(new BranchPatch(nameEnd, nameStart));

		WriteIndexHeader(1, 2);
		PatchableFragment dictEnd = new AlignmentPadding(2);
		fragments.Add(dictEnd);
		Marker dictStart = new Marker();
		fragments.Add(dictStart);

		Label2 charsetLabel = null;
		Label2 encodingLabel = null;
		Label2 charStringsLabel = null;
		Label2 privateLabel = null;
		Label2 fontDictsLabel = null;
		Label2 fdSelectLabel = null;

		Seek(TopDictOffsets[index]);
		while (GetPosition() < TopDictOffsets[index + 1])
		{
			int begin = GetPosition();
			Instruction instruction = ReadInstruction();
			int end = GetPosition();

			// The first branch keeps the entry's original bytes when its first operand is 2 or
			// less; otherwise the value becomes a label that points at data copied later.
			if (instruction.Name == StringPool.Lookup(-187747382))
			{
				if ((int)instruction.Operands[0] > 2)
				{
					charsetLabel = new Label2();
					fragments.Add(charsetLabel);
					fragments.Add(new Opcode(15));
				}
				else
				{
					fragments.Add(new RawSpan(Reader, begin, end - begin));
				}
			}
			else if (instruction.Name == StringPool.Lookup(-187829491))
			{
				if ((int)instruction.Operands[0] > 1)
				{
					encodingLabel = new Label2();
					fragments.Add(encodingLabel);
					fragments.Add(new Opcode(16));
				}
				else
				{
					fragments.Add(new RawSpan(Reader, begin, end - begin));
				}
			}
			else if (instruction.Name == StringPool.Lookup(-187829486))
			{
				charStringsLabel = new Label2();
				fragments.Add(charStringsLabel);
				fragments.Add(new Opcode(17));
			}
			else if (instruction.Name == StringPool.Lookup(-187829268))
			{
				int size = GetPrivateSize(block.GetPrivateOffset(), block.GetPrivateSize());
				fragments.Add(new FixedValue(size));
				// GetPrivateSize moved the reader into the private dictionary, so seeking back to
				// end is needed before the loop reads the next instruction.
				Seek(end);
				privateLabel = new Label2();
				fragments.Add(privateLabel);
				fragments.Add(new Opcode(18));
			}
			else if (instruction.Name == StringPool.Lookup(-187828387))
			{
				fontDictsLabel = new Label2();
				fragments.Add(fontDictsLabel);
				fragments.Add(new Opcode(12));
				fragments.Add(new Opcode(36));
			}
			else if (instruction.Name == StringPool.Lookup(-187828445))
			{
				fdSelectLabel = new Label2();
				fragments.Add(fdSelectLabel);
				fragments.Add(new Opcode(12));
				fragments.Add(new Opcode(37));
			}
			else
			{
				fragments.Add(new RawSpan(Reader, begin, end - begin));
			}
		}

		fragments.Add(new BranchPatch(dictEnd, dictStart));
		// The string index and the global subroutine index are copied unchanged after the
		// dictionary.
		fragments.Add(new RawSpan(Reader, StringIndexOffset, GetIndexSize(StringIndexOffset)));
		fragments.Add(new RawSpan(Reader, GlobalSubrsOffset, GetIndexSize(GlobalSubrsOffset)));

		if (encodingLabel != null)
		{
			fragments.Add(new LabelReference(encodingLabel, start));
			fragments.Add(new RawSpan(Reader, block.GetEncodingOffset(), GetEncodingSize(block.GetEncodingOffset())));
		}
		if (charsetLabel != null)
		{
			fragments.Add(new LabelReference(charsetLabel, start));
			fragments.Add(new RawSpan(Reader, block.GetCharsetOffset(),
				GetCharsetSize(block.GetCharsetOffset(), block.GetGlyphCount())));
		}
		if (fdSelectLabel != null)
		{
			fragments.Add(new LabelReference(fdSelectLabel, start));
			fragments.Add(new RawSpan(Reader, block.GetFdSelectOffset(),
				GetFdSelectSize(block.GetFdSelectOffset(), block.GetGlyphCount())));
		}
		if (charStringsLabel != null)
		{
			fragments.Add(new LabelReference(charStringsLabel, start));
			// The glyph-program index is rebuilt rather than copied, so unused glyphs shrink to
			// one byte.
			int[] offsets = ReadIndexOffsets(block.GetCharStringsOffset());
			byte[] data = BuildCharStrings(offsets);
			fragments.Add(new ByteBlob(data));
		}
		if (fontDictsLabel != null)
		{
			fragments.Add(new LabelReference(fontDictsLabel, start));
			int[] offsets = ReadIndexOffsets(block.GetFontDictsOffset());
			WriteFontDicts(offsets);
		}
		if (privateLabel != null)
		{
			fragments.Add(new LabelReference(privateLabel, start));
			WritePrivateDict(block.GetPrivateOffset(), block.GetPrivateSize());
		}

		// Measure adds every fragment's size into count[0]; Resolve runs only after all sizes are
		// known, and Write then fills an array of exactly that total size.
		int[] count = new int[1];
		for (int i = 0; i < fragments.Count; i++)
		{
			((Fragment)fragments[i]).Measure(count);
		}
		for (int i = 0; i < fragments.Count; i++)
		{
			((Fragment)fragments[i]).Resolve();
		}

		byte[] ret = new byte[count[0]];
		for (int i = 0; i < fragments.Count; i++)
		{
			((Fragment)fragments[i]).Write(ret);
		}

		return ret;
	}

	/// <summary>
	/// A zero count writes no offset size, matching an empty index that has no offset array.
	/// </summary>
	private void WriteCount(int count, int offSize)
	{
		fragments.Add(new IntOperand(count));
		if (count == 0)
		{
			return;
		}
		fragments.Add(new Opcode(offSize));
	}

	/// <summary>
	/// Reserves one offset slot of offSize bytes, marked kind 1, to be filled in later.
	/// </summary>
	private void ReserveOffset(int offSize)
	{
		PatchableFragment fragment = new AlignmentPadding(offSize);
		fragment.SetKind(1);
		fragments.Add(fragment);
	}

	/// <summary>
	/// Only the first offset slot is reserved here; callers add one padding slot per entry, giving
	/// count + 1 offsets.
	/// </summary>
	private void WriteIndexHeader(int count, int offSize)
	{
		WriteCount(count, offSize);
		if (count > 0)
		{
			ReserveOffset(offSize);
		}
	}

	/// <summary>
	/// Returns the dictionary length after every matching operand is widened to 5 bytes: an operand
	/// of 2 bytes (end - begin - 1, leaving out one operator byte) adds 3.
	/// </summary>
	private int GetPrivateSize(int offset, int length)
	{
		int size = length;
		Seek(offset);
		while (GetPosition() < offset + length)
		{
			int begin = GetPosition();
			Instruction instruction = ReadInstruction();
			int end = GetPosition();
			if (instruction.Name == StringPool.Lookup(-187829262))
			{
				int operandSize = end - begin - 1;
				size += 5 - operandSize;
			}
		}
		return size;
	}

	/// <summary>
	/// Copies every font dictionary unchanged except for its private entry, which is rebuilt; each
	/// entry's end slot is patched from dataStart once the entry is read.
	/// </summary>
	private void WriteFontDicts(int[] offsets)
	{
		int count = offsets.Length - 1;
		WriteIndexHeader(count, 4);

		PatchableFragment[] ends = new PatchableFragment[count];
		for (int i = 0; i < count; i++)
		{
			ends[i] = new AlignmentPadding(4);
			fragments.Add(ends[i]);
		}

		Marker dataStart = new Marker();
		fragments.Add(dataStart);

		Label2[] labels = new Label2[count];
		int[] sizes = new int[count];
		int[] privateOffsets = new int[count];

		for (int i = 0; i < count; i++)
		{
			Seek(offsets[i]);
			while (GetPosition() < offsets[i + 1])
			{
				int begin = GetPosition();
				Instruction instruction = ReadInstruction();
				int end = GetPosition();
				if (instruction.Name == StringPool.Lookup(-187829268))
				{
					sizes[i] = (int)instruction.Operands[0];
					privateOffsets[i] = (int)instruction.Operands[1];
					fragments.Add(new FixedValue(GetPrivateSize(privateOffsets[i], sizes[i])));
					Seek(end);
					labels[i] = new Label2();
					fragments.Add(labels[i]);
					fragments.Add(new Opcode(18));
				}
				else
				{
					fragments.Add(new RawSpan(Reader, begin, end - begin));
				}
			}
			fragments.Add(new BranchPatch(ends[i], dataStart));
		}

		// Private dictionaries follow every font dictionary, in entry order; entries that had no
		// private operator are skipped.
		for (int i = 0; i < count; i++)
		{
			if (labels[i] != null)
			{
				fragments.Add(new LabelReference(labels[i], start));
				WritePrivateDict(privateOffsets[i], sizes[i]);
			}
		}
	}

	/// <summary>
	/// Copies a private dictionary, replacing the matching entry's operand with a label. The
	/// subroutine index it points to is copied right after it, and its LabelReference is tied to
	/// dictStart rather than to start.
	/// </summary>
	private void WritePrivateDict(int offset, int length)
	{
		Marker dictStart = new Marker();
		fragments.Add(dictStart);

		int subrsOffset = -1;
		Label2 subrsLabel = null;

		Seek(offset);
		while (GetPosition() < offset + length)
		{
			int begin = GetPosition();
			Instruction instruction = ReadInstruction();
			int end = GetPosition();
			if (instruction.Name == StringPool.Lookup(-187829262))
			{
				subrsLabel = new Label2();
				fragments.Add(subrsLabel);
				fragments.Add(new Opcode(19));
				// The stored operand is relative to the dictionary, so it is added to the
				// dictionary's offset to find the data.
				subrsOffset = offset + (int)instruction.Operands[0];
			}
			else
			{
				fragments.Add(new RawSpan(Reader, begin, end - begin));
			}
		}

		if (subrsLabel != null)
		{
			fragments.Add(new LabelReference(subrsLabel, dictStart));
			fragments.Add(new RawSpan(Reader, subrsOffset, GetIndexSize(subrsOffset)));
		}
	}

	/// <summary>
	/// Builds a full index: a 2-byte count, an offset size, 1-based offsets, then data. Used glyphs
	/// keep their bytes and unused ones become the single byte 14. For lengths 10 (used), 5
	/// (unused) and 20 (used), the offsets are 1, 11, 12, 32, giving offSize 1 and 2 + 1 + 4 + 31 =
	/// 38 bytes.
	/// </summary>
	private byte[] BuildCharStrings(int[] offsets)
	{
		int[] newOffsets = new int[offsets.Length];
		ArrayList items = new ArrayList();
		int offset = 1;

		for (int i = 0; i < newOffsets.Length - 1; i++)
		{
			newOffsets[i] = offset;
			if (usage.IsUsed(i))
			{
				offset += offsets[i + 1] - offsets[i];
				Seek(offsets[i]);
				byte[] bytes = Reader.ReadBytes(offsets[i + 1] - offsets[i]);
				items.Add(bytes);
			}
			else
			{
				offset++;
				byte[] bytes = new byte[] { 14 };
				items.Add(bytes);
			}
		}
		newOffsets[newOffsets.Length - 1] = offset;

		MemoryStream stream = new MemoryStream();
		int count = newOffsets.Length - 1;
		stream.WriteByte((byte)(count >> 8));
		stream.WriteByte((byte)count);

		// The smallest width that holds the final offset is chosen, since every offset is at most
		// that value.
		byte offSize;
		if (offset <= 255)
		{
			offSize = 1;
		}
		else if (offset <= 65535)
		{
			offSize = 2;
		}
		else if (offset <= 16777215)
		{
			offSize = 3;
		}
		else
		{
			offSize = 4;
		}
		stream.WriteByte(offSize);

		for (int i = 0; i < newOffsets.Length; i++)
		{
			for (int j = 0; j < offSize; j++)
			{
				// Writes each offset big-endian, most significant byte first, in exactly offSize
				// bytes.
				stream.WriteByte((byte)(newOffsets[i] >> (offSize - 1 - j) * 8));
			}
		}

		for (int i = 0; i < items.Count; i++)
		{
			byte[] bytes = (byte[])items[i];
			stream.Write(bytes, 0, bytes.Length);
		}

		return stream.ToArray();
	}
}
