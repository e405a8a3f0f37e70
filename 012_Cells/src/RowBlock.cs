/*
 * Serializes one worksheet's rows and cells into a record stream grouped into 32-row blocks, each
 * made of its row records, then its cell records, then an offset index record. When the reference
 * map yields a factory for the sheet, the constructor writes everything at once into a per-sheet
 * temporary file or an in-memory buffer, and WriteTo only copies that data into the sink.
 * Otherwise WriteTo writes rows directly from a new RowCursor. WriteRows sets firstRow, lastRow,
 * firstColumn, maxColumn, rowIndexes and HyperlinkTable, so these hold real values only after it
 * has run.
 */
using System;
using System.Collections;
using System.IO;
internal sealed class RowBlock
{
	[Tracked]
	private Worksheet3 worksheet;

	[Tracked]
	private Worksheet2 sheetData;

	[Tracked]
	private ReferenceMap referenceMap;

	/// <summary>
	/// True only when a factory was found; it decides whether WriteTo replays cached bytes or
	/// writes rows itself.
	/// </summary>
	private readonly bool isCached;

	[Tracked]
	private git cachedSource;

	private MemoryStream cacheStream;

	private string cacheFile;

	internal int firstRow;

	internal int lastRow;

	internal int firstColumn;

	internal int maxColumn;

	internal IntList rowIndexes;

	internal BlockHeader2 HyperlinkTable;

	/// <summary>
	/// Byte length of the cached data, or -1 when nothing was cached.
	/// </summary>
	internal readonly int dataLength;

	internal RowBlock(ReferenceMap references, int sheetIndex)
	{
		rowIndexes = new IntList();
		referenceMap = references;
		worksheet = references.buvi.ayzn.apnn()[sheetIndex];
		sheetData = worksheet.opj();
		int num = -1;
		if (references.buvl != null)
		{
			IDocumentFactory factory = references.buvl.abxv(worksheet);
			if (factory != null)
			{
				isCached = true;
				cachedSource = (git)factory;
				if (references.buvm != null)
				{
					// Each sheet index gets its own file under the buvm prefix; WriteTo deletes it
					// after copying.
					cacheFile = references.buvm + "sheetpagedata" + sheetIndex + ".ida";
					FileStream fileStream = File.Create(cacheFile);
					try
					{
						ByteSink2 value = new ByteSink2(fileStream);
						WriteRows(value, factory);
						num = (int)fileStream.Length;
					}
					catch
					{
						fileStream.Close();
						File.Delete(cacheFile);
						throw;
					}
					fileStream.Close();
				}
				else
				{
					cacheStream = new MemoryStream(1024000);
					ByteSink2 value2 = new ByteSink2(cacheStream);
					WriteRows(value2, factory);
					num = (int)cacheStream.Length;
					// 100000 bytes in the initial 1024000-byte buffer leave 924000 unused, and
					// 924000 * 10 > 100000, so the data moves to an exact-size read-only stream.
					// The buffer is kept only when ten times the unused capacity does not exceed
					// the data length.
					if ((cacheStream.Capacity - num) * 10 > num)
					{
						byte[] array = new byte[num];
						Array.Copy(cacheStream.GetBuffer(), array, (int)cacheStream.Length);
						cacheStream = new MemoryStream(array, 0, array.Length, false, true);
					}
				}
			}
			else
			{
				isCached = false;
			}
		}
		else
		{
			isCached = false;
		}
		dataLength = num;
		if (isCached)
		{
			return;
		}
		IMatrixSource ranges = sheetData.aifw();
		if (ranges.mwt() > 0)
		{
			int num2 = ranges.mwu(65535);
			// A negative lookup result n is mapped to -n-1 and looked up again; if that is still
			// negative, no entries are reserved.
			if (num2 < 0)
			{
				num2 = ranges.mwt(-num2 - 1, true);
			}
			if (num2 <= -1)
			{
				return;
			}
			int num3 = ranges.mwt(num2);
			int num4 = ranges.mww(0);
			// When the index from mww(0) is not below num2, a single entry is reserved.
			if (num4 >= num2)
			{
				rowIndexes.Add(0);
				return;
			}
			num4 = ranges.mwt(num4);
			// One zero entry is reserved per 32-row span between the two looked-up values: for 10
			// and 70, 70/32 - 10/32 = 2, so the loop adds three entries. WriteRows later clears
			// and refills the list.
			int num5 = num3 / 32 - num4 / 32;
			while (num5 > -1)
			{
				rowIndexes.Add(0);
				num5--;
			}
		}
	}

	internal void WriteTo(ByteSink2 sink)
	{
		if (isCached)
		{
			// The cache file is deleted in the finally block even if the copy fails, so a second
			// call would find no file. The memory cache is rewound first and can be replayed.
			if (cacheFile != null)
			{
				FileStream stream = File.OpenRead(cacheFile);
				try
				{
					Stream target = sink.bucc();
					ValueHelpers.CopyStream(stream, target);
				}
				finally
				{
					stream.Close();
					File.Delete(cacheFile);
				}
			}
			else if (cacheStream != null)
			{
				cacheStream.Seek(0L, SeekOrigin.Begin);
				cacheStream.WriteTo(sink.bucc());
			}
		}
		else
		{
			WriteRows(sink, new RowCursor(worksheet));
		}
	}

	private void WriteRows(ByteSink2 sink, IDocumentFactory source)
	{
		// Resetting the outputs first lets the method run again, as it does on each uncached
		// WriteTo.
		rowIndexes.Reset();
		lastRow = 0;
		maxColumn = 0;
		ValueBuffer rowBuffer = source.GetSource();
		// With no first row, the bounds are zeroed and nothing is written, not even an index
		// record.
		if (rowBuffer == null)
		{
			firstRow = 0;
			firstColumn = 0;
			return;
		}
		// Cell records collect in memoryStream and row records in memoryStream2 until FlushBlock
		// writes each block's rows ahead of its cells.
		MemoryStream memoryStream = new MemoryStream(128000);
		ByteSink2 cellWriter = new ByteSink2(memoryStream);
		MemoryStream memoryStream2 = new MemoryStream(640);
		ByteSink2 rowWriter = new ByteSink2(memoryStream2);
		// Sink position at entry; every rowIndexes entry is measured from it.
		int num = (int)sink.bucd();
		firstRow = -1;
		firstColumn = -1;
		int rowIndex = rowBuffer.Capacity();
		// Last row of the 32-row block holding the first row, e.g. row 45 gives 45 - 13 + 31 = 63.
		int blockEnd = rowIndex - rowIndex % 32 + 31;
		int column = -1;
		int rowFirstColumn = 0;
		int nextColumn = 0;
		BorderInfo rowTemplate = new BorderInfo();
		IntList rkValues = new IntList();
		IntList xfIndexes = new IntList();
		ArrayList offsets = new ArrayList();
		ProcessStep step = worksheet.oph().apmv;
		// When Validate or ValidateAt(200) returns true, the method returns at once without
		// flushing, leaving only the blocks already written.
		if (step.Validate())
		{
			return;
		}
		do
		{
			if (step.ValidateAt(200))
			{
				return;
			}
			BorderInfo rowInfo = rowBuffer.GetBit(rowTemplate, 15);
			int rowXf;
			bool hasRowXf;
			// Default xf for cells that lack their own: taken from Version() when IsEmphasized
			// holds, else 15. Values of 4095 or more also fall back to 15.
			if (rowInfo.IsEmphasized())
			{
				rowXf = rowBuffer.Version();
				hasRowXf = true;
			}
			else
			{
				rowXf = 15;
				hasRowXf = false;
			}
			if (rowXf >= 4095)
			{
				rowXf = 15;
			}
			// Every 32-row block passed over is flushed, empty ones included, so each block gets
			// an index record. Going from blockEnd 31 to row 100 flushes three times and leaves
			// blockEnd at 127.
			for (rowIndex = rowInfo.andf; rowIndex > blockEnd; blockEnd += 32)
			{
				FlushBlock(offsets, memoryStream, memoryStream2, sink, num);
			}
			// Rows past 65535 end the loop, but the blocks gathered so far are still flushed after
			// it.
			if (rowIndex > 65535)
			{
				break;
			}
			rowFirstColumn = 0;
			nextColumn = 0;
			CellValue2 cell = source.GetSink();
			if (cell != null)
			{
				rowFirstColumn = cell.aktq;
				if (rowFirstColumn < firstColumn || firstColumn < 0)
				{
					firstColumn = rowFirstColumn;
				}
				do
				{
					if (step.ValidateAt(200))
					{
						return;
					}
					column = cell.aktq;
					// Columns past 255 end this row's cells; runs still pending are written after
					// the loop.
					if (column > 255)
					{
						break;
					}
					// A column gap ends a pending RK run; nextColumn, one past the run's last
					// cell, lets WriteRkRun find where the run started.
					if (column > nextColumn && rkValues.GetCount() > 0)
					{
						WriteRkRun(cellWriter, rkValues, xfIndexes, rowIndex, nextColumn);
					}
					if (rkValues.GetCount() > 0)
					{
						if (cell.akts != ValueKind11.RK)
						{
							WriteRkRun(cellWriter, rkValues, xfIndexes, rowIndex, nextColumn);
						}
					}
					else if (xfIndexes.GetCount() > 0)
					{
						if (cell.akts != ValueKind11.Null)
						{
							WriteBlankRun(cellWriter, xfIndexes, rowIndex, nextColumn);
						}
						else if (column - nextColumn > 3)
						{
							WriteBlankRun(cellWriter, xfIndexes, rowIndex, nextColumn);
						}
						else if (nextColumn < column)
						{
							for (int gap = nextColumn; gap < column; gap++)
							{
								if (hasRowXf)
								{
									xfIndexes.Add(rowXf);
								}
								else
								{
									int columnXf = sheetData.aiet.omw(gap);
									xfIndexes.Add(columnXf < 0 ? 15 : columnXf);
								}
							}
						}
					}
					int xf = cell.aktr;
					// An xf of -1 inherits the row xf, else the column xf from aiet.omw, else 15;
					// any result of 4095 or more becomes 15.
					if (xf == -1)
					{
						if (hasRowXf)
						{
							xf = rowXf;
						}
						else
						{
							xf = sheetData.aiet.omw(column);
							if (xf < 0)
							{
								xf = 15;
							}
						}
					}
					if (xf >= 4095)
					{
						xf = 15;
					}
					switch (cell.akts)
					{
					// RK values and their xfs are only buffered. Because pending blanks were
					// flushed above, both lists stay the same length for WriteRkRun.
					case ValueKind11.RK:
						rkValues.Add((int)cell.aktt);
						xfIndexes.Add(xf);
						break;
					// The length 14 covers the 2-byte row, column and xf fields plus the 8-byte
					// double.
					case ValueKind11.Double:
					{
						cellWriter.bucc((short)515);
						cellWriter.bucc((short)14);
						cellWriter.bucc((ushort)rowIndex);
						cellWriter.bucc((short)column);
						cellWriter.bucc((short)xf);
						byte[] bytes = BitConverter.GetBytes((double)cell.aktt);
						cellWriter.bucc(bytes);
						break;
					}
					case ValueKind11.String:
					{
						CellStyleRef text = (CellStyleRef)cell.aktt;
						int sharedIndex = text.bjzy;
						// A negative shared index writes the text inline. Length 9 covers row,
						// column, xf and character count at 2 bytes each plus one flag byte. The
						// flag is 1 whenever the encoded byte count differs from the character
						// count.
						if (sharedIndex < 0)
						{
							byte[] array = StringCodec.afhp(text.bjzw);
							cellWriter.bucc((short)516);
							cellWriter.bucc((short)(9 + array.Length));
							cellWriter.bucc((ushort)rowIndex);
							cellWriter.bucc((short)column);
							cellWriter.bucc((short)xf);
							cellWriter.bucc((short)text.bjzw.Length);
							cellWriter.bucc((byte)((text.bjzw.Length != array.Length) ? 1 : 0));
							cellWriter.bucc(array, array.Length);
							break;
						}
						// Shared-index form: the length 10 covers the 6 header bytes plus the
						// index.
						cellWriter.bucc((short)253);
						cellWriter.bucc((short)10);
						cellWriter.bucc((ushort)rowIndex);
						cellWriter.bucc((short)column);
						cellWriter.bucc((short)xf);
						// When aktu is set and IsReadOnly holds, the cell is added to
						// HyperlinkTable as a one-cell range. The table's header values come from
						// the first such record, and its range list stops growing at 8192.
						if (cell.aktu && text.IsReadOnly())
						{
							ExtendedRecord record = (ExtendedRecord)cell.aktt;
							if (HyperlinkTable == null)
							{
								HyperlinkTable = new BlockHeader2();
								HyperlinkTable.baxv = record.ReadLength();
								HyperlinkTable.baxu = record.ReadFlags();
							}
							if (HyperlinkTable.baxw.Count < 8192)
							{
								CellRange6 range = default(CellRange6);
								range.bhlx = rowIndex;
								range.bhlw = rowIndex;
								range.bhly = cell.aktq;
								range.bhlz = cell.aktq;
								HyperlinkTable.baxw.Add(range);
							}
						}
						cellWriter.bucc(sharedIndex);
						break;
					}
					// Bool and error cells share one record shape; the last byte is 0 for a bool
					// and 1 for an error code.
					case ValueKind11.Bool:
						cellWriter.bucc((short)517);
						cellWriter.bucc((short)8);
						cellWriter.bucc((ushort)rowIndex);
						cellWriter.bucc((short)column);
						cellWriter.bucc((short)xf);
						cellWriter.bucc((byte)((bool)cell.aktt ? 1 : 0));
						cellWriter.bucc((byte)0);
						break;
					case ValueKind11.Error:
						cellWriter.bucc((short)517);
						cellWriter.bucc((short)8);
						cellWriter.bucc((ushort)rowIndex);
						cellWriter.bucc((short)column);
						cellWriter.bucc((short)xf);
						cellWriter.bucc((byte)cell.aktt);
						cellWriter.bucc((byte)1);
						break;
					// Blank cells only buffer their xf; the run is written when it ends.
					case ValueKind11.Null:
						xfIndexes.Add(xf);
						break;
					case ValueKind11.Formula:
					{
						FormulaCell2 formula = (FormulaCell2)cell.aktt;
						// Formula cells without auqj write nothing. The options byte starts from
						// the workbook setting, with bit 1 added when auqv holds and bit 8 when
						// kzm(true) holds. After the formula record come one record chosen by
						// kzm() or kzl(), then a string record when the result kind is String.
						if (formula.auqj != null)
						{
							hjo formulaRecord = new hjo(formula.auqj);
							byte options = worksheet.oph().apmk.bslc.cahm();
							if (formula.auqv())
							{
								options |= 1;
							}
							if (formula.kzm(true))
							{
								options |= 8;
							}
							formulaRecord.blcb((ushort)rowIndex, (byte)column, (ushort)xf, formula.auqk, formula.auql, options);
							formulaRecord.mck(cellWriter);
							if (formula.kzm())
							{
								if (formula.auqt())
								{
									PayloadMessage message = new PayloadMessage();
									message.Serialize((FormulaCell4)formula);
									message.mck(cellWriter);
								}
								else
								{
									FrameHeaderWriter headerWriter = new FrameHeaderWriter();
									headerWriter.WriteHeader((FormulaCell4)formula);
									headerWriter.mck(cellWriter);
								}
							}
							else if (formula.kzl())
							{
								new heo((CellRange5)formula).mck(cellWriter);
							}
							if (formula.auqk == ValueKind11.String)
							{
								new js((string)formula.auql).mck(cellWriter);
							}
						}
						break;
					}
					}
					// One past the last cell seen; it marks where runs end and the row record's
					// column span.
					nextColumn = column + 1;
					cell = source.GetSink();
				}
				while (cell != null);
				// Runs still open when the row ends are written before its row record.
				if (rkValues.GetCount() > 0)
				{
					WriteRkRun(cellWriter, rkValues, xfIndexes, rowIndex, nextColumn);
				}
				else if (xfIndexes.GetCount() > 0)
				{
					WriteBlankRun(cellWriter, xfIndexes, rowIndex, nextColumn);
				}
			}
			bpa rowRecord = new bpa();
			rowRecord.abma(rowInfo, rowFirstColumn, nextColumn);
			// The first row of a block seeds offsets with the sink position, this row record's
			// size and a 0 cell offset. FlushBlock later adjusts the size entry against the
			// block's total row-record length.
			if (offsets.Count < 1)
			{
				offsets.Add((uint)sink.bucd());
				long position = memoryStream2.Position;
				rowRecord.mck(rowWriter);
				offsets.Add((uint)(memoryStream2.Position - position));
				offsets.Add(0u);
			}
			else
			{
				rowRecord.mck(rowWriter);
			}
			// Only rows with cells change the bounds and append the cell buffer's end position.
			// FlushBlock drops the final entry, so rows with 20 and 30 bytes of cells leave 0 and
			// 20 as their start offsets.
			if (nextColumn > 0)
			{
				if (nextColumn > maxColumn)
				{
					maxColumn = nextColumn;
				}
				if (firstRow < 0)
				{
					firstRow = rowIndex;
				}
				lastRow = rowIndex;
				offsets.Add((uint)memoryStream.Position);
			}
			rowBuffer = source.GetSource();
		}
		while (rowBuffer != null);
		// Final flush. lastRow then becomes exclusive, one past the last row with cells, while a
		// sheet with no cells gets zero bounds.
		if (step.Validate())
		{
			return;
		}
		FlushBlock(offsets, memoryStream, memoryStream2, sink, num);
		if (firstRow < 0)
		{
			firstRow = 0;
			firstColumn = 0;
		}
		else
		{
			lastRow++;
		}
	}

	private void FlushBlock(ArrayList offsets, MemoryStream cellData, MemoryStream rowData, ByteSink2 sink, int startPosition)
	{
		// A block with no rows writes only an empty index record.
		if (offsets.Count > 0)
		{
			offsets[1] = (uint)((long)(uint)offsets[1] - rowData.Position);
			// With no cell data, every cell offset is dropped; otherwise only the trailing end
			// position is dropped.
			if (cellData.Length < 1)
			{
				offsets.RemoveRange(2, offsets.Count - 2);
			}
			else
			{
				offsets.RemoveAt(offsets.Count - 1);
			}
			Stream stream = sink.bucc();
			rowData.WriteTo(stream);
			rowData.SetLength(0L);
			cellData.WriteTo(stream);
			cellData.SetLength(0L);
		}
		// Records where this block's index record starts, after its row and cell data, relative to
		// startPosition.
		rowIndexes.Add((int)sink.bucd() - startPosition);
		OffsetRecord indexRecord = new OffsetRecord();
		indexRecord.Offsets(offsets);
		indexRecord.Write(sink);
		offsets.Clear();
	}

	private void WriteRkRun(ByteSink2 writer, IntList values, IntList xfIndexes, int row, int column)
	{
		// column arrives one past the run's end. Three values ending before column 8 start at 5,
		// give length 6 + 6*3 = 24 and end with last column 7. A single value uses the 10-byte
		// form.
		int num = values.GetCount();
		column -= num;
		if (num == 1)
		{
			writer.bucc((short)638);
			writer.bucc((short)10);
			writer.bucc((ushort)row);
			writer.bucc((short)column);
			writer.bucc((short)xfIndexes[0]);
			writer.bucc(values[0]);
		}
		else
		{
			writer.bucc((short)189);
			writer.bucc((short)(6 + 6 * num));
			writer.bucc((ushort)row);
			writer.bucc((short)column);
			for (int i = 0; i < num; i++)
			{
				writer.bucc((short)xfIndexes[i]);
				writer.bucc(values[i]);
				column++;
			}
			writer.bucc((short)(column - 1));
		}
		values.Reset();
		xfIndexes.Reset();
	}

	private void WriteBlankRun(ByteSink2 writer, IntList xfIndexes, int row, int column)
	{
		// Works like WriteRkRun, but each entry is only a 2-byte xf, so the length is 6 + 2 per
		// cell. A single cell takes the 6-byte form.
		int num = xfIndexes.GetCount();
		column -= num;
		if (num == 1)
		{
			writer.bucc((short)513);
			writer.bucc((short)6);
			writer.bucc((ushort)row);
			writer.bucc((short)column);
			writer.bucc((short)xfIndexes[0]);
		}
		else
		{
			writer.bucc((short)190);
			writer.bucc((short)(6 + 2 * num));
			writer.bucc((ushort)row);
			writer.bucc((short)column);
			for (int i = 0; i < num; i++)
			{
				writer.bucc((short)xfIndexes[i]);
				column++;
			}
			writer.bucc((short)(column - 1));
		}
		xfIndexes.Reset();
	}
}
