/*
 * Merges several workbook files into one output file. LoadSourceWorkbooks parses the leading part
 * of each source into a fresh Workbook and records where that parse stopped. It then folds the
 * source's sheets, names, fonts, formats and string items into the shared target workbook and
 * keeps one set of index maps per source. WriteMergedFile serializes the target's global part to a
 * temp file, and WriteRecords reopens each source and copies its remaining records, rewriting
 * format, string, sheet and name indices through those maps and patching 4-byte slots with block
 * positions. SaveAs puts the temp file into an archive entry and then deletes it.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class AssemblyRewriter
{
	/// <summary>
	/// Type of the record whose 2-byte type field WriteRecords has just read.
	/// </summary>
	private int recordType;

	/// <summary>
	/// Full record size including the 4-byte type-and-length header, as set by CopyRecord and
	/// ReadRecord; the skip loop in WriteRecords reuses it for the body length alone.
	/// </summary>
	private int recordLength;

	/// <summary>
	/// Two-byte scratch space shared by every type and length read, so its content is only good
	/// until the next read.
	/// </summary>
	private byte[] headerBuffer;

	/// <summary>
	/// Holds the whole current record with its header, so every offset patched in WriteRecords
	/// counts from the type field.
	/// </summary>
	private byte[] recordBuffer;

	[Tracked]
	private Workbook workbook;

	private SaveOptions saveOptions;

	/// <summary>
	/// This list and the four map lists below get one entry per source, in the order of the files
	/// array. WriteRecords takes entry i for files[i], so LoadSourceWorkbooks must already have run
	/// over the same array. This list holds the input position where the source's parse stopped.
	/// </summary>
	private ArrayList streamOffsets = new ArrayList();

	private ArrayList stringMaps = new ArrayList();

	private ArrayList formatMaps = new ArrayList();

	private ArrayList nameMaps = new ArrayList();

	private ArrayList sheetMaps = new ArrayList();

	public AssemblyRewriter()
	{
		saveOptions = new XlsSaveOptions2();
		headerBuffer = new byte[2];
		workbook = new Workbook();
		workbook.GetWorksheets().bcwx();
		workbook.GetWorksheets().bcwl().bzou((ushort)0, 0);
	}

	/// <summary>
	/// Loading must come first because it fills the offsets and maps that the record copy reads.
	/// The temp file is closed and deleted in every case, and a failed delete is ignored, so the
	/// file only has to last until zvh(fileName) returns.
	/// </summary>
	public void SaveAs(string[] files, string tempPath, string fileName)
	{
		FileStream stream = null;
		try
		{
			LoadSourceWorkbooks(files);
			stream = WriteMergedFile(files, tempPath, fileName);
			// After writing, the stream position sits at the end, so it is moved back to the start
			// before the stream is handed to the archive.
			stream.Seek(0L, SeekOrigin.Begin);
			Archive archive = new Archive(KnownGuids.buxt);
			archive.zvl().Add(StringPool.Lookup(-187746995), stream);
			archive.zvh(fileName);
		}
		finally
		{
			if (stream != null)
			{
				stream.Close();
			}
			try
			{
				File.Delete(tempPath);
			}
			catch
			{
			}
		}
	}

	private void PublishWorksheets()
	{
		MessageHelper.Publish(workbook.GetWorksheets());
	}

	/// <summary>
	/// Returns the temp file still open with its position at the end, and the caller then owns it.
	/// On failure it closes the file and rethrows, which leaves the file for SaveAs to delete.
	/// </summary>
	private FileStream WriteMergedFile(string[] files, string tempPath, string fileName)
	{
		// Only the first flag is used. When it is set, the last worksheet is written by
		// ImageWriter after all copied sheets, and its slot is patched to point there.
		bool hasDrawing = new TypeCodeParser().ResolveFlags(workbook)[0];
		FileStream stream = File.Create(tempPath);
		try
		{
			ByteSink2 sink = new ByteSink2(stream);
			BinaryPacketWriter writer = new BinaryPacketWriter(sink, 8224);
			if (hasDrawing)
			{
				PublishWorksheets();
			}
			ReferenceMap referenceMap = new ReferenceMap(workbook.GetWorksheets().bcvn(saveOptions), workbook, saveOptions);
			// One entry per target worksheet. WriteSheet gets the array, and later each entry is
			// an output position where a 4-byte block start is written.
			int[] offsets = new int[workbook.GetWorksheets().Count];
			new WorkbookSerializer(workbook, referenceMap).WriteSheet(sink, writer, offsets);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			WriteRecords(files, stream, fileName, offsets);
			if (hasDrawing)
			{
				// Does the same patch that WriteRecords does for top-level blocks: the last slot
				// receives the current end position, and writing then resumes at that end.
				long position = stream.Position;
				long offset = offsets[offsets.Length - 1];
				stream.Seek(offset, SeekOrigin.Begin);
				stream.Write(BitConverter.GetBytes((uint)position), 0, 4);
				stream.Seek(position, SeekOrigin.Begin);
				new ImageWriter(workbook.GetWorksheets()[workbook.GetWorksheets().Count - 1], new RowBlock(referenceMap, workbook.GetWorksheets().Count - 1), saveOptions, null).WriteImage(sink, writer);
			}
			return stream;
		}
		catch
		{
			stream.Close();
			throw;
		}
	}

	private void LoadSourceWorkbooks(string[] files)
	{
		for (int i = 0; i < files.Length; i++)
		{
			Workbook source = new Workbook();
			Archive archive = new Archive(files[i]);
			BiffRecordReader recordReader = new BiffRecordReader(source, null, 8);
			// The entry under the first name is preferred, and the second is used only when the
			// first is absent; whichever is used is removed from the entry collection.
			// WriteRecords makes the same choice, so both read the same stream.
			MemoryStream stream = archive.zvl().bwkt(StringPool.Lookup(-187746995));
			if (stream == null)
			{
				stream = archive.zvl().bwkt(StringPool.Lookup(-187746990));
				archive.zvl().Remove(StringPool.Lookup(-187746990));
			}
			else
			{
				archive.zvl().Remove(StringPool.Lookup(-187746995));
			}
			EofTrackingReader reader = new EofTrackingReader(stream);
			source.GetWorksheets().bcwq();
			recordReader.ambv(reader);
			// The position after the parse is kept so that WriteRecords resumes here and does not
			// copy the records parsed above a second time.
			streamOffsets.Add(stream.Position);
			reader = null;
			archive = null;
			recordReader = null;
			stream.Close();
			stream = null;
			MergeWorkbook(source);
			// Only the first file's bcwn value is carried into the target; case 574 in
			// WriteRecords compares the sheet counter against it.
			if (i == 0)
			{
				workbook.GetWorksheets().bcvp(source.GetWorksheets().bcwn());
			}
			source = null;
		}
	}

	private void MergeWorkbook(Workbook source)
	{
		// Both counts are taken before this source is added, so they mark where this source's
		// sheets and names begin in the target.
		CopyContext context = new CopyContext(CopyScope.Workbook, source, workbook.GetWorksheets().bcwg());
		int sheetCount = workbook.GetWorksheets().Count;
		int nameCount = workbook.GetWorksheets().bcvx().Count;
		Hashtable sheetMap = new Hashtable();
		sheetMaps.Add(sheetMap);
		for (int i = 0; i < source.GetWorksheets().Count; i++)
		{
			if (workbook.GetWorksheets().bcwi(source.GetWorksheets()[i].opo()) != null)
			{
				workbook.GetWorksheets().bcws();
			}
			else
			{
				workbook.GetWorksheets().bcwt(source.GetWorksheets()[i].opo());
			}
			// An index of -1 gives no mapping. Only the first mapping for an old index is kept,
			// and the null check also keeps Hashtable.Add from throwing on a duplicate key.
			int oldIndex = source.GetWorksheets().bcwl().bzou(source.GetWorksheets().bcwr(), i, i, false);
			if (oldIndex != -1)
			{
				int newIndex = workbook.GetWorksheets().bcwl().bzou(workbook.GetWorksheets().bcwr(), workbook.GetWorksheets().Count - 1, workbook.GetWorksheets().Count - 1, false);
				if (sheetMap[oldIndex] == null)
				{
					sheetMap.Add(oldIndex, newIndex);
				}
			}
		}
		Hashtable nameMap = new Hashtable();
		nameMaps.Add(nameMap);
		for (int j = 0; j < source.GetWorksheets().bcvx().Count; j++)
		{
			NameEntry sourceName = source.GetWorksheets().bcvx()[j];
			NameEntry name = new NameEntry(workbook.GetWorksheets());
			name.bjdq(sourceName, context);
			// Shifts the scope value by the sheets present before this source. For example, with
			// sheetCount 3 a source value of 2 becomes 5; a value of 0 is changed only when the
			// target already has a name matching bjef().
			if (sourceName.bjep() == 0)
			{
				if (workbook.GetWorksheets().bcvx().btyv(sourceName.bjef()) != null)
				{
					name.bjdq(sourceName.bjeq() + 1 + sheetCount);
				}
			}
			else
			{
				name.bjdq(sourceName.bjep() + sheetCount);
			}
			int nameIndex = workbook.GetWorksheets().bcvx().btys(name, true);
			nameMap.Add(j, nameIndex);
		}
		// Runs as a second pass because a name's formula may refer to a name later in the list, so
		// nameMap must be complete first; target entries are read from nameCount on.
		for (int k = 0; k < source.GetWorksheets().bcvx().Count; k++)
		{
			NameEntry name = workbook.GetWorksheets().bcvx()[k + nameCount];
			if (name.bjds() != null)
			{
				InstructionCodec.RemapLabelOffsets(name.bjds(), -1, -1, sheetMap, nameMap);
			}
		}
		Hashtable formatMap = new Hashtable();
		formatMaps.Add(formatMap);
		Hashtable fontMap = new Hashtable();
		for (int l = 0; l < source.GetWorksheets().bcxb().Count; l++)
		{
			FontSpec font = source.GetWorksheets().bcxb()[l];
			int fontIndex = workbook.GetWorksheets().bcxb().bgfb(font, (CopyContext)null);
			// Keys skip 4: positions 0 to 3 are keyed as they are, position 4 under key 5,
			// position 5 under 6. RemapSection looks up font indices from item data with these
			// keys.
			if (l < 4)
			{
				fontMap.Add(l, fontIndex);
			}
			else
			{
				fontMap.Add(l + 1, fontIndex);
			}
		}
		CellFormatTable2 formats = source.GetWorksheets().bcxe();
		// Maps only indices above 15 whose entry is non-null with bmjr() null, resetting bmix to
		// -1 before bcvn returns the target index. A cell record referring to any other index
		// except 15 makes MapFormat throw.
		for (int m = formats.afme() - 1; m > 15; m--)
		{
			CellFormat7 format = formats.afmd(m);
			if (format != null && format.bmjr() == null)
			{
				format.bmix = -1;
				int formatIndex = workbook.GetWorksheets().bcvn(format);
				formatMap.Add(m, formatIndex);
			}
		}
		Hashtable stringMap = new Hashtable();
		stringMaps.Add(stringMap);
		IItemStore items = source.GetWorksheets().bctj;
		int itemCount = items.GetCount();
		for (int n = 0; n < itemCount; n++)
		{
			CellStyleRef item = items.GetItem(n);
			// Null slots get no entry, so type 253 records pointing at them are rewritten to index
			// 0.
			if (item == null)
			{
				continue;
			}
			if (item.IsBase())
			{
				RelocatableSection section = (RelocatableSection)item;
				int sectionIndex = RemapSection(section, fontMap);
				stringMap.Add(n, sectionIndex);
				continue;
			}
			item = workbook.GetWorksheets().bctj.FindName(item.bjzw);
			stringMap.Add(n, item.bjzy);
		}
	}

	/// <summary>
	/// Reads data as 4-byte entries whose bytes 2 and 3 hold a little-endian font index. For
	/// example, entry 00 00 05 00 with fontMap[5] = 7 becomes 00 00 07 00, and indices without a
	/// mapping stay as they are. The target item matching bjzw and the rewritten bytes is then
	/// found or created, and its bjzy is returned.
	/// </summary>
	private int RemapSection(RelocatableSection section, Hashtable fontMap)
	{
		byte[] data = section.GetData();
		for (int i = 0; i < data.Length; i += 4)
		{
			int fontIndex = BitConverter.ToUInt16(data, i + 2);
			object mapped = fontMap[fontIndex];
			if (mapped != null)
			{
				int newIndex = (int)mapped;
				if (newIndex != fontIndex)
				{
					Array.Copy(BitConverter.GetBytes((ushort)newIndex), 0, data, i + 2, 2);
				}
			}
		}
		return ((ItemTable)workbook.GetWorksheets().bctj).FindOrCreateItem(section.bjzw, data).bjzy;
	}

	/// <summary>
	/// The caller must have just consumed the 2-byte type. This reads the length, steps back 4
	/// bytes to the type and copies type, length and body; for example, a body length of 6 copies
	/// 10 bytes and leaves the input just after the record.
	/// </summary>
	private void CopyRecord(Stream input, Stream output)
	{
		input.Read(headerBuffer, 0, 2);
		recordLength = BitConverter.ToUInt16(headerBuffer, 0) + 4;
		recordBuffer = new byte[recordLength];
		input.Seek(-4L, SeekOrigin.Current);
		input.Read(recordBuffer, 0, recordLength);
		output.Write(recordBuffer, 0, recordLength);
	}

	/// <summary>
	/// Same read as CopyRecord, but keeps the record in recordBuffer for patching before it is
	/// written.
	/// </summary>
	private void ReadRecord(Stream input)
	{
		input.Read(headerBuffer, 0, 2);
		recordLength = BitConverter.ToUInt16(headerBuffer, 0) + 4;
		recordBuffer = new byte[recordLength];
		input.Seek(-4L, SeekOrigin.Current);
		input.Read(recordBuffer, 0, recordLength);
	}

	/// <summary>
	/// The minimum counts the 4-byte header as well.
	/// </summary>
	private void CheckRecordLength(int minLength)
	{
		if (recordBuffer.Length < minLength)
		{
			throw new InvalidDataException();
		}
	}

	private static int MapFormat(Hashtable formatMap, int formatIndex)
	{
		object mapped = formatMap[formatIndex];
		if (mapped == null)
		{
			throw new InvalidDataException();
		}
		return (int)mapped;
	}

	/// <summary>
	/// sheetIndex runs across all files and is never reset, so the first top-level block of the
	/// second file fills the slot after the last block of the first file.
	/// </summary>
	private void WriteRecords(string[] files, Stream output, string fileName, int[] sheetOffsets)
	{
		Stream input = null;
		int sheetIndex = 0;
		long indexPosition = 0L;
		int blockCount = 0;
		long position = 0L;
		for (int i = 0; i < files.Length; i++)
		{
			Archive archive = new Archive(files[i]);
			input = archive.zvl().bwkt(StringPool.Lookup(-187746995));
			if (input == null)
			{
				input = archive.zvl().bwkt(StringPool.Lookup(-187746990));
				archive.zvl().Remove(StringPool.Lookup(-187746990));
			}
			else
			{
				archive.zvl().Remove(StringPool.Lookup(-187746995));
			}
			archive = null;
			input.Seek((long)streamOffsets[i], SeekOrigin.Begin);
			// Counts nesting of type 2057 against type 10 records, so only a 2057 at depth 0 takes
			// a new slot.
			int depth = 0;
			Hashtable stringMap = (Hashtable)stringMaps[i];
			Hashtable formatMap = (Hashtable)formatMaps[i];
			Hashtable sheetMap = (Hashtable)sheetMaps[i];
			Hashtable nameMap = (Hashtable)nameMaps[i];
			while (input.Position < input.Length)
			{
				input.Read(headerBuffer, 0, 2);
				recordType = BitConverter.ToUInt16(headerBuffer, 0);
				switch (recordType)
				{
				case 2057:
					if (depth == 0)
					{
						position = output.Position;
						long offset = sheetOffsets[sheetIndex++];
						output.Seek(offset, SeekOrigin.Begin);
						output.Write(BitConverter.GetBytes((uint)position), 0, 4);
						output.Seek(position, SeekOrigin.Begin);
						blockCount = 0;
					}
					depth++;
					CopyRecord(input, output);
					continue;
				case 523:
					// Output position of the latest 523 record; 0 means none has been seen yet.
					// The type 85 position goes at byte 16 of that record, then each 215 record
					// takes the next 4 bytes (20, 24, and so on).
					indexPosition = output.Position;
					CopyRecord(input, output);
					continue;
				case 85:
					if (indexPosition != 0L)
					{
						position = output.Position;
						output.Seek(indexPosition + 16, SeekOrigin.Begin);
						output.Write(BitConverter.GetBytes((uint)position), 0, 4);
						output.Seek(position, SeekOrigin.Begin);
					}
					CopyRecord(input, output);
					continue;
				case 215:
					blockCount++;
					if (indexPosition != 0L)
					{
						position = output.Position;
						output.Seek(indexPosition + 16 + 4 * blockCount, SeekOrigin.Begin);
						output.Write(BitConverter.GetBytes((uint)position), 0, 4);
						output.Seek(position, SeekOrigin.Begin);
					}
					CopyRecord(input, output);
					continue;
				case 520:
					ReadRecord(input);
					CheckRecordLength(20);
					// Keeps the top nibble of byte 19. For example, 0x1234 holds format 0x234, and
					// if that maps to 0x258 the field becomes 0x1258.
					if ((recordBuffer[16] & 0x80) != 0)
					{
						int formatIndex = BitConverter.ToUInt16(recordBuffer, 18) & 0xFFF;
						if (formatIndex != 15)
						{
							byte[] bytes = BitConverter.GetBytes((ushort)MapFormat(formatMap, formatIndex));
							bytes[1] |= (byte)(recordBuffer[19] & 0xF0);
							Array.Copy(bytes, 0, recordBuffer, 18, 2);
						}
					}
					output.Write(recordBuffer, 0, recordBuffer.Length);
					continue;
				case 513:
				case 515:
				case 516:
				case 517:
				case 638:
				{
					ReadRecord(input);
					CheckRecordLength(10);
					int formatIndex = BitConverter.ToUInt16(recordBuffer, 8);
					if (formatIndex != 15)
					{
						Array.Copy(BitConverter.GetBytes((ushort)MapFormat(formatMap, formatIndex)), 0, recordBuffer, 8, 2);
					}
					output.Write(recordBuffer, 0, recordBuffer.Length);
					continue;
				}
				case 6:
				case 518:
				{
					ReadRecord(input);
					CheckRecordLength(24);
					int formatIndex = BitConverter.ToUInt16(recordBuffer, 8);
					if (formatIndex != 15)
					{
						Array.Copy(BitConverter.GetBytes((ushort)MapFormat(formatMap, formatIndex)), 0, recordBuffer, 8, 2);
					}
					// Formula bytes from offset 24 to the end are copied out, remapped through
					// this source's sheet and name maps, and copied back in place.
					int formulaLength = recordBuffer.Length - 24;
					byte[] formula = new byte[formulaLength];
					Array.Copy(recordBuffer, 24, formula, 0, formulaLength);
					InstructionCodec.RemapLabelOffsets(formula, -1, -1, sheetMap, nameMap);
					Array.Copy(formula, 0, recordBuffer, 24, formulaLength);
					output.Write(recordBuffer, 0, recordBuffer.Length);
					continue;
				}
				case 189:
				{
					ReadRecord(input);
					CheckRecordLength(10);
					// The last column sits in the final two bytes. For example, first column 2 and
					// last column 4 give 3 entries of 6 bytes from byte 8, which need 26 bytes
					// before the trailing 2.
					int cellCount = BitConverter.ToUInt16(recordBuffer, recordBuffer.Length - 2) - BitConverter.ToUInt16(recordBuffer, 6) + 1;
					if (cellCount < 0 || 8 + 6 * cellCount > recordBuffer.Length - 2)
					{
						throw new InvalidDataException();
					}
					for (int j = 0; j < cellCount; j++)
					{
						int formatIndex = BitConverter.ToUInt16(recordBuffer, 8 + 6 * j);
						if (formatIndex != 15)
						{
							Array.Copy(BitConverter.GetBytes((ushort)MapFormat(formatMap, formatIndex)), 0, recordBuffer, 8 + 6 * j, 2);
						}
					}
					output.Write(recordBuffer, 0, recordBuffer.Length);
					continue;
				}
				case 190:
				{
					ReadRecord(input);
					CheckRecordLength(10);
					// Uses the same count as the case above, but with 2-byte entries that hold
					// only the format index.
					int cellCount = BitConverter.ToUInt16(recordBuffer, recordBuffer.Length - 2) - BitConverter.ToUInt16(recordBuffer, 6) + 1;
					if (cellCount < 0 || 8 + 2 * cellCount > recordBuffer.Length - 2)
					{
						throw new InvalidDataException();
					}
					for (int k = 0; k < cellCount; k++)
					{
						int formatIndex = BitConverter.ToUInt16(recordBuffer, 8 + 2 * k);
						if (formatIndex != 15)
						{
							Array.Copy(BitConverter.GetBytes((ushort)MapFormat(formatMap, formatIndex)), 0, recordBuffer, 8 + 2 * k, 2);
						}
					}
					output.Write(recordBuffer, 0, recordBuffer.Length);
					continue;
				}
				case 253:
				{
					ReadRecord(input);
					CheckRecordLength(14);
					int formatIndex = BitConverter.ToUInt16(recordBuffer, 8);
					if (formatIndex != 15)
					{
						Array.Copy(BitConverter.GetBytes((ushort)MapFormat(formatMap, formatIndex)), 0, recordBuffer, 8, 2);
					}
					// Rewrites the 4-byte string index through this source's string map and
					// increments bjzx on the target item it now points to.
					int stringIndex = BitConverter.ToInt32(recordBuffer, 10);
					object mapped = stringMap[stringIndex];
					int newIndex = 0;
					if (mapped == null)
					{
						newIndex = 0;
					}
					else
					{
						newIndex = (int)mapped;
					}
					workbook.GetWorksheets().bctj.GetItem(newIndex).bjzx++;
					Array.Copy(BitConverter.GetBytes(newIndex), 0, recordBuffer, 10, 4);
					output.Write(recordBuffer, 0, recordBuffer.Length);
					continue;
				}
				case 10:
					depth--;
					CopyRecord(input, output);
					continue;
				case 176:
				case 236:
					// Drops this record and every following one up to the next type 574. The final
					// step back of 2 lets the outer loop read that type again and handle it under
					// case 574, and a stream ending first throws EndOfStreamException.
					while (recordType != 574)
					{
						if (input.Read(headerBuffer, 0, 2) < 2)
						{
							throw new EndOfStreamException();
						}
						recordLength = BitConverter.ToUInt16(headerBuffer, 0);
						input.Seek(recordLength, SeekOrigin.Current);
						if (input.Read(headerBuffer, 0, 2) < 2)
						{
							throw new EndOfStreamException();
						}
						recordType = BitConverter.ToUInt16(headerBuffer, 0);
					}
					input.Seek(-2L, SeekOrigin.Current);
					continue;
				case 574:
					ReadRecord(input);
					CheckRecordLength(6);
					// sheetIndex - 1 is the slot of the current block. Bits 0x06 of byte 5 are set
					// only when it equals the target's bcwn(), and cleared otherwise, since 249 is
					// ~6 as a byte.
					if (sheetIndex - 1 == workbook.GetWorksheets().bcwn())
					{
						recordBuffer[5] |= 6;
					}
					else
					{
						recordBuffer[5] &= 249;
					}
					output.Write(recordBuffer, 0, recordBuffer.Length);
					continue;
				default:
					CopyRecord(input, output);
					continue;
				}
			}
			output.Flush();
			input.Close();
			input = null;
		}
	}
}
