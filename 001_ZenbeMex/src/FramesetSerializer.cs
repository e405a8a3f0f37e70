/// <summary>
/// Reads and writes a frameset tree plus per-list values as a block of tagged records, whose offset
/// and length are kept in helper.ctbv.ebxd. Each record starts with a 32-bit length and a 32-bit
/// type. The length includes the 8-byte header and is patched in after the payload; the reader
/// discards it and relies on each case consuming exactly its payload. Tree structure is carried by
/// nesting records: a start pushes the current frameset, frame records after it create children of
/// the stack top, and an end pops back to the parent.
/// </summary>
internal static class FramesetSerializer
{
	internal static ZenbeMex.Framesets.Frameset ReadFramesets(CompatHelper helper, System.IO.BinaryReader reader, ZenbeMex.Lists.ListCollection lists)
	{
		FramesetRange range = helper.ctbv.ebxd;
		// An empty block yields null without reading anything.
		if (range.djsl == 0)
		{
			return null;
		}
		reader.BaseStream.Position = range.djsk;
		System.Collections.Generic.Stack<ZenbeMex.Framesets.Frameset> stack = new System.Collections.Generic.Stack<ZenbeMex.Framesets.Frameset>();
		// frameset is the root, returned at the end; frameset2 is the frameset that the current
		// records apply to.
		ZenbeMex.Framesets.Frameset frameset = null;
		ZenbeMex.Framesets.Frameset frameset2 = null;
		while (reader.BaseStream.Position - range.djsk < range.djsl)
		{
			reader.ReadInt32();
			FramesetRecordType recordType = (FramesetRecordType)reader.ReadInt32();
			switch (recordType)
			{
			case (FramesetRecordType)0:
				frameset = new ZenbeMex.Framesets.Frameset();
				frameset2 = frameset;
				break;
			// With an empty stack the record describes the root itself; inside a nesting it
			// creates a child of the stack top.
			case (FramesetRecordType)1:
				if (stack.Count > 0)
				{
					frameset2 = new ZenbeMex.Framesets.Frameset();
					stack.Peek().ChildFramesets.ffxb(frameset2);
				}
				frameset2.ffwl((FrameMarginKind)reader.ReadInt32());
				frameset2.ffwl(reader.ReadInt32());
				frameset2.ffwl((FrameOrientation)reader.ReadInt32());
				// Skips the value the writer stores as 1 or 2 depending on ffwv().
				reader.ReadInt32();
				frameset2.ffwm(reader.ReadInt32());
				frameset2.ffwn(reader.ReadInt32());
				frameset2.ffwl((FrameBorderKind2)reader.ReadInt32());
				int num2 = reader.ReadInt32();
				frameset2.ffwl((num2 & 1) != 0);
				frameset2.ffwm((num2 & 2) != 0);
				// Skips the trailing value, which the writer always sets to 6.
				reader.ReadInt32();
				break;
			case (FramesetRecordType)4:
				frameset2.ffwl(BinaryStringReader.ReadEncodedString(reader, true, true));
				break;
			case (FramesetRecordType)3:
				frameset2.ffwn(BinaryStringReader.ReadEncodedString(reader, true, true));
				break;
			// For a root with two children, ignoring string records, the types run 0, 1, 5, 2
			// (start), 1, 1, 2 (end). The start pushes the root, each 1 adds a child to it, and
			// the end pops the root back.
			case (FramesetRecordType)2:
				if ((reader.ReadInt32() & 1) != 0)
				{
					stack.Push(frameset2);
				}
				else
				{
					frameset2 = stack.Pop();
				}
				break;
			case (FramesetRecordType)5:
				frameset.ffwv(reader.ReadInt32());
				frameset.ffwl(ColorPalette.UnpackColor(reader.ReadInt32()));
				int num = reader.ReadInt32();
				bool flag = (num & 1) != 0;
				bool flag2 = (num & 2) != 0;
				// Bit 1 takes precedence over bit 2: flags 3 give kind 0, 2 give kind 2, and 0
				// gives kind 1. The writer maps the kinds back to these same values.
				if (!flag)
				{
					if (flag2)
					{
						frameset.ffwl((FrameBorderKind)2);
					}
					else
					{
						frameset.ffwl((FrameBorderKind)1);
					}
				}
				else
				{
					frameset.ffwl((FrameBorderKind)0);
				}
				break;
			case (FramesetRecordType)6:
			{
				int num3 = reader.ReadInt32();
				for (int i = 0; i < num3; i++)
				{
					int num4 = reader.ReadInt16();
					// Only the low 12 bits are kept, which excludes the 0x1000 bit the writer may
					// set. Indexes at or past the list count are skipped.
					int value = reader.ReadUInt16() & 0xFFF;
					if (num4 < lists.fgdn())
					{
						lists.fgdo(num4).crzo(value);
					}
				}
				break;
			}
			}
		}
		return frameset;
	}

	internal static void WriteFramesets(CompatHelper helper, System.IO.BinaryWriter writer, ZenbeMex.Lists.ListCollection lists, ZenbeMex.Framesets.Frameset frameset)
	{
		if (frameset == null && lists.fgdn() == 0)
		{
			return;
		}
		// Records where the block starts; its length is stored after all records. A frameset
		// without children and an empty list collection therefore leave length 0, which reads back
		// as null.
		helper.ctbv.ebxd.djsk = (int)writer.BaseStream.Position;
		if (frameset != null && frameset.ffwv())
		{
			WriteFramesetTree(writer, frameset, true);
		}
		if (lists.fgdn() > 0)
		{
			WriteListRecord(writer, lists);
		}
		helper.ctbv.ebxd.djsl = (int)(writer.BaseStream.Position - helper.ctbv.ebxd.djsk);
	}

	private static void WriteListRecord(System.IO.BinaryWriter writer, ZenbeMex.Lists.ListCollection lists)
	{
		long start = writer.BaseStream.Position;
		// Reserves the length slot with 0 so that PatchLength can fill it later. Each entry is a
		// 16-bit index and a 16-bit value.
		WriteInt(writer, 0);
		WriteInt(writer, 6);
		WriteInt(writer, lists.fgdn());
		for (int i = 0; i < lists.fgdn(); i++)
		{
			ListDefinition3 list = lists.fgdo(i);
			writer.Write((short)i);
			int num = list.crzu();
			// The crzs flag is folded into bit 0x1000 of the value.
			if (list.crzs())
			{
				num |= 0x1000;
			}
			writer.Write((short)num);
		}
		PatchLength(writer, start);
	}

	private static void WriteFramesetTree(System.IO.BinaryWriter writer, ZenbeMex.Framesets.Frameset frameset, bool isRoot)
	{
		if (isRoot)
		{
			WriteRootRecord(writer);
		}
		WriteFrameRecord(writer, frameset);
		WriteStringRecord(writer, (FramesetRecordType)3, frameset.ffwm());
		WriteStringRecord(writer, (FramesetRecordType)4, frameset.FrameDefaultUrl);
		if (isRoot)
		{
			WriteRootPropertiesRecord(writer, frameset);
		}
		// Children are bracketed by start and end nesting records and written depth-first, so each
		// subtree closes before its next sibling.
		if (frameset.ffwv())
		{
			WriteNestingRecord(writer, true);
			foreach (ZenbeMex.Framesets.Frameset childFrameset in frameset.ChildFramesets)
			{
				WriteFramesetTree(writer, childFrameset, false);
			}
			WriteNestingRecord(writer, false);
		}
	}

	private static void WriteInt(System.IO.BinaryWriter writer, int value)
	{
		writer.Write(value);
	}

	/// <summary>
	/// Seeks back to the slot at start, writes the number of bytes written since start, then
	/// restores the end position, so the stream must be seekable. A nesting record of three ints
	/// gets length 12.
	/// </summary>
	private static void PatchLength(System.IO.BinaryWriter writer, long start)
	{
		long position = writer.BaseStream.Position;
		writer.BaseStream.Position = start;
		WriteInt(writer, (int)(position - start));
		writer.BaseStream.Position = position;
	}

	private static void WriteRootRecord(System.IO.BinaryWriter writer)
	{
		long position = writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 0);
		PatchLength(writer, position);
	}

	private static void WriteStringRecord(System.IO.BinaryWriter writer, FramesetRecordType recordType, string value)
	{
		// An empty string produces no record, so the reader leaves that property untouched.
		if (StringHelper.IsValid(value))
		{
			long position = writer.BaseStream.Position;
			WriteInt(writer, 0);
			WriteInt(writer, (int)recordType);
			BinaryStringWriter.WriteStringWithLength(value, int.MaxValue, writer, true, true);
			PatchLength(writer, position);
		}
	}

	private static void WriteFrameRecord(System.IO.BinaryWriter writer, ZenbeMex.Framesets.Frameset frameset)
	{
		long position = writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 1);
		WriteInt(writer, (int)frameset.ffwp());
		WriteInt(writer, frameset.ffwq());
		WriteInt(writer, (int)frameset.ffwr());
		WriteInt(writer, frameset.ffwv() ? 1 : 2);
		WriteInt(writer, frameset.ffws());
		WriteInt(writer, frameset.ffwt());
		WriteInt(writer, (int)frameset.ffwu());
		int num = 0;
		num |= (frameset.IsFrameLinkToFile ? 1 : 0);
		num |= (frameset.ffwn() ? 2 : 0);
		WriteInt(writer, num);
		WriteInt(writer, 6);
		PatchLength(writer, position);
	}

	private static void WriteRootPropertiesRecord(System.IO.BinaryWriter writer, ZenbeMex.Framesets.Frameset frameset)
	{
		// Skipped when ffwx().dicj() holds, ffwy() is 0 and the border kind is 1.
		if (frameset.ffwx().dicj() && frameset.ffwy() == 0 && frameset.ffww() == (FrameBorderKind)1)
		{
			return;
		}
		int position = (int)writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 5);
		// Values outside 0 to 31680 are written as 0.
		WriteInt(writer, IsInRange(frameset.ffwy(), 0, 31680) ? frameset.ffwy() : 0);
		WriteInt(writer, ColorPalette.PackColor(frameset.ffwx()));
		switch (frameset.ffww())
		{
		default:
			WriteInt(writer, 0);
			break;
		case (FrameBorderKind)0:
			WriteInt(writer, 1);
			break;
		case (FrameBorderKind)2:
			WriteInt(writer, 2);
			break;
		}
		PatchLength(writer, position);
	}

	private static void WriteNestingRecord(System.IO.BinaryWriter writer, bool isStart)
	{
		long position = writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 2);
		WriteInt(writer, isStart ? 1 : 0);
		PatchLength(writer, position);
	}

	private static bool IsInRange(int value, int min, int max)
	{
		if (min <= value)
		{
			return value <= max;
		}
		return false;
	}
}
