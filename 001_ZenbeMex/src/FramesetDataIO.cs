/*
 * Stores a frameset tree and one value per list as length-prefixed records inside a byte range
 * whose offset and length live in fileInfo.u3.b. Each record starts with an int length and then an
 * int type. Write records the range start, writes the frameset recursively, then the list data,
 * then stores the total length. Read walks the records until the range is used up. Nesting records
 * push and pop a stack, so the framesets that follow are attached as children of the right parent.
 */
using System.Collections.Generic;
using System.IO;
using ZenbeMex.Framesets;
using ZenbeMex.Lists;

internal static class FramesetDataIO
{
	internal static Frameset Read(JUU fileInfo, BinaryReader reader, ListCollection lists)
	{
		WUU dataRange = fileInfo.u3.b;
		// A zero length means nothing was stored, so null is returned without moving the stream.
		if (dataRange.v == 0)
		{
			return null;
		}
		reader.BaseStream.Position = dataRange.d;
		Stack<Frameset> stack = new Stack<Frameset>();
		Frameset result = null;
		Frameset frameset = null;
		while (reader.BaseStream.Position - dataRange.d < dataRange.v)
		{
			// The record length prefix is skipped, so each case must read exactly its own fields
			// for the next record to line up.
			reader.ReadInt32();
			uUd recordType = (uUd)reader.ReadInt32();
			switch (recordType)
			{
				case uUd.Root:
					result = new Frameset();
					frameset = result;
					break;
				case uUd.FramesetProperties:
					// While a parent is on the stack, every properties record starts a new child
					// appended to that parent. Otherwise it fills the current frameset, which is
					// the root after a Root record.
					if (stack.Count > 0)
					{
						frameset = new Frameset();
						stack.Peek().ChildFramesets.v(frameset);
					}
					else if (frameset == null)
					{
						frameset = new Frameset();
					}
					frameset.i((EU7)reader.ReadInt32());
					frameset.w(reader.ReadInt32());
					frameset.S((qU7)reader.ReadInt32());
					// This field is skipped on read; Write stores 1 or 2 here depending on y().
					reader.ReadInt32();
					frameset.z(reader.ReadInt32());
					frameset.l(reader.ReadInt32());
					frameset.P((DU7)reader.ReadInt32());
					{
						// Bits 0 and 1 match the two flags packed by WriteFramesetProperties. The
						// trailing int, written as 6, is ignored.
						int num3 = reader.ReadInt32();
						frameset.U((num3 & 1) != 0);
						frameset.X((num3 & 2) != 0);
						reader.ReadInt32();
						break;
					}
				case uUd.FrameDefaultUrl:
					{
						string defaultUrl = ZUF.d(reader, true, true);
						if (frameset != null)
						{
							frameset.K(defaultUrl);
						}
						break;
					}
				case uUd.FrameSourceFilename:
					{
						string sourceFilename = ZUF.d(reader, true, true);
						if (frameset != null)
						{
							frameset.V(sourceFilename);
						}
						break;
					}
				case uUd.Nesting:
					// Bit 0 set opens a level by pushing the current frameset. Bit 0 clear closes
					// the level and makes the popped parent current again.
					if ((reader.ReadInt32() & 1) != 0)
					{
						if (frameset != null)
						{
							stack.Push(frameset);
						}
					}
					else if (stack.Count > 0)
					{
						frameset = stack.Pop();
					}
					break;
				case uUd.RootProperties:
					{
						int splitterWidth = reader.ReadInt32();
						int frameColor = reader.ReadInt32();
						int borderFlags = reader.ReadInt32();
						// All three fields are read before this check, so the stream stays aligned
						// even when no root exists.
						if (result == null)
						{
							break;
						}
						result.x(splitterWidth);
						result.h(XUb.u(frameColor));
						bool noBorder = (borderFlags & 1) != 0;
						bool flatBorder = (borderFlags & 2) != 0;
						// If both bits are set, NoBorder wins.
						if (noBorder)
						{
							result.q(hU7.NoBorder);
						}
						else if (flatBorder)
						{
							result.q(hU7.Flat);
						}
						else
						{
							result.q(hU7.Default);
						}
					}
					break;
				case uUd.ListData:
					{
						int num3 = reader.ReadInt32();
						for (int i = 0; i < num3; i++)
						{
							int index = reader.ReadInt16();
							// Only the low 12 bits are kept, which drops the 4096 flag added on
							// write; for example, 0x1005 becomes 5.
							int num4 = reader.ReadUInt16() & 0xFFF;
							// Indices outside the collection are skipped rather than failing.
							if (index >= 0 && index < lists.f())
							{
								lists.U(index).V(num4);
							}
						}
						break;
					}
			}
		}
		return result;
	}

	internal static void Write(JUU fileInfo, BinaryWriter writer, ListCollection lists, Frameset frameset)
	{
		// With no frameset and no lists, nothing is written and the stored range is left
		// unchanged.
		if (frameset == null && lists.f() == 0)
		{
			return;
		}
		fileInfo.u3.b.d = (int)writer.BaseStream.Position;
		// The frameset is written only when y() is true; the same check also controls the nesting
		// records.
		if (frameset != null && frameset.y())
		{
			WriteFrameset(writer, frameset, true);
		}
		if (lists.f() > 0)
		{
			WriteListData(writer, lists);
		}
		fileInfo.u3.b.v = (int)(writer.BaseStream.Position - fileInfo.u3.b.d);
	}

	private static void WriteListData(BinaryWriter writer, ListCollection lists)
	{
		long position = writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 6);
		WriteInt(writer, lists.f());
		for (int i = 0; i < lists.f(); i++)
		{
			rUa list = lists.U(i);
			writer.Write((short)i);
			int num = list.T();
			if (list.r())
			{
				// Bit 12 carries r() above the value from T(); for example, T() = 5 with r() true
				// gives 4101.
				num |= 4096;
			}
			writer.Write((short)num);
		}
		PatchLength(writer, position);
	}

	private static void WriteFrameset(BinaryWriter writer, Frameset frameset, bool isRoot)
	{
		if (isRoot)
		{
			WriteRootMarker(writer);
		}
		WriteFramesetProperties(writer, frameset);
		WriteString(writer, uUd.FrameSourceFilename, frameset.j());
		WriteString(writer, uUd.FrameDefaultUrl, frameset.FrameDefaultUrl);
		if (isRoot)
		{
			WriteRootProperties(writer, frameset);
		}
		if (frameset.y())
		{
			WriteNesting(writer, true);
			// Children are written with isRoot false, so the root marker and root properties
			// appear only once.
			foreach (Frameset childFrameset in frameset.ChildFramesets)
			{
				WriteFrameset(writer, childFrameset, false);
			}
			WriteNesting(writer, false);
		}
	}

	private static void WriteInt(BinaryWriter writer, int value)
	{
		writer.Write(value);
	}

	/// <summary>
	/// Overwrites the placeholder at startPosition with the byte count since then, prefix included,
	/// then returns to the end. A nesting record, for example, patches 12.
	/// </summary>
	private static void PatchLength(BinaryWriter writer, long startPosition)
	{
		long position = writer.BaseStream.Position;
		writer.BaseStream.Position = startPosition;
		WriteInt(writer, (int)(position - startPosition));
		writer.BaseStream.Position = position;
	}

	private static void WriteRootMarker(BinaryWriter writer)
	{
		long position = writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 0);
		PatchLength(writer, position);
	}

	private static void WriteString(BinaryWriter writer, uUd recordType, string value)
	{
		// The record is omitted entirely when MN.t rejects the value, so Read leaves that property
		// unset.
		if (!MN.t(value))
		{
			return;
		}
		long position = writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, (int)recordType);
		dUb.d(value, int.MaxValue, writer, true, true);
		PatchLength(writer, position);
	}

	private static void WriteFramesetProperties(BinaryWriter writer, Frameset frameset)
	{
		long position = writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 1);
		WriteInt(writer, (int)frameset.L());
		WriteInt(writer, frameset.f());
		WriteInt(writer, (int)frameset.k());
		WriteInt(writer, frameset.y() ? 1 : 2);
		WriteInt(writer, frameset.Q());
		WriteInt(writer, frameset.a());
		WriteInt(writer, (int)frameset.R());
		int num = 0;
		num |= ((frameset.IsFrameLinkToFile == true) ? 1 : 0);
		num |= ((frameset.p() ? true : false) ? 2 : 0);
		WriteInt(writer, num);
		WriteInt(writer, 6);
		PatchLength(writer, position);
	}

	private static void WriteRootProperties(BinaryWriter writer, Frameset frameset)
	{
		// Nothing is written when every root setting is at its default.
		if (frameset.D().vr() && frameset.H() == 0 && frameset.E() == hU7.Default)
		{
			return;
		}
		int num = (int)writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 5);
		// A width outside 0 to 31680 is stored as 0.
		WriteInt(writer, InRange(frameset.H(), 0, 31680) ? frameset.H() : 0);
		WriteInt(writer, XUb.m(frameset.D()));
		switch (frameset.E())
		{
			case hU7.NoBorder:
				WriteInt(writer, 1);
				break;
			case hU7.Flat:
				WriteInt(writer, 2);
				break;
			default:
				WriteInt(writer, 0);
				break;
		}
		PatchLength(writer, num);
	}

	private static void WriteNesting(BinaryWriter writer, bool isStart)
	{
		long position = writer.BaseStream.Position;
		WriteInt(writer, 0);
		WriteInt(writer, 2);
		WriteInt(writer, isStart ? 1 : 0);
		PatchLength(writer, position);
	}

	/// <summary>
	/// Both bounds are inclusive.
	/// </summary>
	private static bool InRange(int value, int min, int max)
	{
		if (min <= value)
		{
			return value <= max;
		}
		return false;
	}
}
