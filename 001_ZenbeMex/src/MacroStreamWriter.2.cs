/*
 * Writes a document's macro-related data into a BinaryWriter as one tagged block and returns how
 * many bytes it wrote. WriteMacros writes a 0xFF byte, then frames (tag 4), modules (2), project
 * names (1), the string pool (16), the name table (17) and relocated style bytes, and closes with
 * 0x40. Each section is skipped when it has nothing to write. The module and project-name sections
 * fill stringPool and names, and the later sections emit them, so the calls must run in this
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;

internal sealed class MacroStreamWriter
{
	private Document document;

	private BinaryWriter writer;

	private readonly StringPool stringPool = new StringPool();

	/// <summary>
	/// Upper-cased project names in insertion order. A name's list index is the id stored in its
	/// FirstEntry and written again beside it by WriteNameTable. FormatRecord also receives this
	/// list.
	/// </summary>
	private readonly List<string> names = new List<string>();

	public MacroStreamWriter()
	{
	}

	internal int WriteMacros(Document doc, BinaryWriter output)
	{
		// Nothing at all is written, not even the 0xFF marker, when neither HasMacros nor fcux()
		// is true.
		if (!doc.HasMacros && !doc.fcux())
		{
			return 0;
		}
		document = doc;
		writer = output;
		// The start offset makes the result a byte count: a block that starts at 100 and ends at
		// 160 returns 60.
		int start = (int)output.BaseStream.Position;
		output.Write(byte.MaxValue);
		WriteFrames();
		WriteModules();
		WriteProjectNames();
		WriteStringPool();
		WriteNameTable();
		WriteStyleData();
		output.Write((byte)64);
		return (int)output.BaseStream.Position - start;
	}

	private void WriteFrames()
	{
		if (!document.fcva())
		{
			return;
		}
		writer.Write((byte)4);
		writer.Write(document.fcvh().Count);
		foreach (FrameDescriptor item in document.fcvh())
		{
			FormatRecord record = new FormatRecord(item, names);
			record.Write(writer);
		}
	}

	private void WriteModules()
	{
		if (!document.fcuz())
		{
			return;
		}
		writer.Write((byte)2);
		writer.Write(document.fcvg().Count);
		foreach (KeyIvPair item in document.fcvg())
		{
			RecordHeader7 header = new RecordHeader7();
			// A dvch module writes only its flag and adds nothing to the string pool.
			header.IsFlagged = item.Key == ModuleKind.dvch;
			if (!header.IsFlagged)
			{
				header.evbe = item.Key;
				// claj() is read before claj(item.Iv) is called, so the header keeps the value
				// from before this module's string.
				header.Index = stringPool.claj();
				stringPool.claj(item.Iv);
			}
			header.Write(writer);
		}
	}

	private void WriteProjectNames()
	{
		if (document.VbaProject == null)
		{
			return;
		}
		IList<string> list = document.VbaProject.fjba();
		if (list == null || list.Count == 0)
		{
			return;
		}
		writer.Write((byte)1);
		writer.Write(list.Count);
		foreach (string item in list)
		{
			FirstEntry entry = new FirstEntry();
			entry.bndr = names.Count;
			names.Add(item.ToUpper());
			// As with modules, the pool value is taken before the name itself is passed to claj.
			entry.bnds = stringPool.claj();
			stringPool.claj(item);
			entry.bndt(writer);
		}
	}

	private void WriteStringPool()
	{
		if (stringPool.claj() != 0)
		{
			writer.Write((byte)16);
			stringPool.claj(writer);
		}
	}

	private void WriteNameTable()
	{
		int count = names.Count;
		if (count != 0)
		{
			writer.Write((byte)17);
			writer.Write((ushort)count);
			int index = 0;
			foreach (string item in names)
			{
				writer.Write((ushort)index++);
				BinaryStringWriter.WriteStringWithLength(item, 255, writer, true, true);
			}
		}
	}

	private void WriteStyleData()
	{
		StyleReader2 reader = new StyleReader2();
		// Relocate receives the current stream position, where its bytes will land. A null result
		// adds nothing.
		byte[] array = reader.Relocate(document.fcve(), (int)writer.BaseStream.Position);
		if (array != null)
		{
			writer.Write(array);
		}
	}
}
