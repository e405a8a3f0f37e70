/// <summary>
/// Decodes a symbol dictionary segment. It reads flags, template offsets and two counts, then
/// collects the symbols exported by referred segments of kind 0. Next it decodes the new symbols
/// one height class at a time, and finally uses alternating run lengths to choose which of the
/// combined symbols this segment exports into cells. Referred segments must have finished Apply
/// first, because their cells, counts and context buffers are read here. The shared index and
/// symbolReader decoders carry state from step to step, so the decoding order matters.
/// </summary>
internal sealed class TableLayoutDecoder : ContextReaderBase
{
	/// <summary>
	/// Holds the number of symbols this segment exports, read in ReadHeader. Segments that refer to
	/// this one read it to size their imported list.
	/// </summary>
	private int columnCount;

	/// <summary>
	/// Holds the number of new symbols this segment decodes itself, read in ReadHeader.
	/// </summary>
	private int rowCount;

	/// <summary>
	/// Holds the exported symbols, filled at the end of Apply and read by segments that refer to
	/// this one.
	/// </summary>
	private BitSource[] cells;

	/// <summary>
	/// Template pixel offsets read in ReadHeader and passed to generic decoding. Four pairs are
	/// read for template 0 and one pair otherwise.
	/// </summary>
	private short[] templateX = new short[4];

	private short[] templateY = new short[4];

	/// <summary>
	/// Offsets for refinement template 0, read only when refinement is on.
	/// </summary>
	private short[] refinementTemplateX = new short[2];

	private short[] refinementTemplateY = new short[2];

	/// <summary>
	/// Context state reused by a later segment that refers to this one when that segment's
	/// context-used flag is set.
	/// </summary>
	private IntBuffer contextBuffer;

	private IntBuffer refinementContextBuffer;

	private BitStream flagStream = new BitStream();

	public override void Apply()
	{
		if (ByteReader.Verbose)
		{
			System.Console.WriteLine(StringTable.Get(1247516369));
		}
		ReadHeader();
		int importedCount = 0;
		int referredCount = context.GetReferredCount();
		int[] referredSegments = context.GetReferredSegments();
		long cursor = 0L;
		// This first pass only sums the export counts of kind-0 referred segments. It rejects
		// negative counts and int overflow so the symbol array can be sized.
		for (cursor = 0L; cursor < referredCount; cursor++)
		{
			ContextReaderBase segment = reader.GetSegment(referredSegments[cursor]);
			if (segment.GetContext().GetKind() == 0)
			{
				int segmentCount = ((TableLayoutDecoder)segment).columnCount;
				if (segmentCount < 0 || importedCount > int.MaxValue - segmentCount)
				{
					throw new System.IO.InvalidDataException("Invalid symbol dictionary segment.");
				}
				importedCount += segmentCount;
			}
		}
		// Imported plus new symbols bound the export count: for example, 5 imported and 3 new
		// allow at most 8 exports.
		if (rowCount < 0 || columnCount < 0 || importedCount > int.MaxValue - rowCount || columnCount > importedCount + rowCount)
		{
			throw new System.IO.InvalidDataException("Invalid symbol dictionary segment.");
		}
		int symbolCodeLength = 0;
		// symbolCodeLength is the smallest n with 2^n >= total symbols. For 5 symbols, cursor runs
		// 1, 2, 4, 8, giving 3. For 0 or 1 symbols it is 0.
		for (cursor = 1L; cursor < importedCount + rowCount; cursor <<= 1)
		{
			symbolCodeLength++;
		}
		// Imported symbols fill the front of the array in referral order, and each new symbol goes
		// at importedCount plus its own index.
		BitSource[] symbols = new BitSource[importedCount + rowCount];
		long symbolCount = 0L;
		TableLayoutDecoder lastImport = null;
		for (cursor = 0L; cursor < referredCount; cursor++)
		{
			ContextReaderBase referred = reader.GetSegment(referredSegments[cursor]);
			if (referred.GetContext().GetKind() != 0)
			{
				continue;
			}
			// lastImport ends as the last kind-0 referred segment, and its context buffers are the
			// ones reused below.
			lastImport = (TableLayoutDecoder)referred;
			for (long k = 0L; k < lastImport.columnCount; k++)
			{
				symbols[symbolCount++] = lastImport.cells[k];
			}
		}
		long[,] heightTable = null;
		long[,] widthTable = null;
		long[,] sizeTable = null;
		long[,] aggregateTable = null;
		bool huffman = flagStream.GetFlag(StringTable.Get(1247516563)) != 0;
		int heightSelector = flagStream.GetFlag(StringTable.Get(1247516540));
		int widthSelector = flagStream.GetFlag(StringTable.Get(1247516515));
		int sizeSelector = flagStream.GetFlag(StringTable.Get(1247516498));
		int aggregateSelector = flagStream.GetFlag(StringTable.Get(1247516484));
		cursor = 0L;
		// In Huffman mode, a selector value of 0 or 1 picks a standard code table for each decoded
		// quantity.
		if (huffman)
		{
			if (heightSelector == 0)
			{
				heightTable = TableConstants.StandardTable4;
			}
			else if (heightSelector == 1)
			{
				heightTable = TableConstants.StandardTable5;
			}
			if (widthSelector == 0)
			{
				widthTable = TableConstants.StandardTable2;
			}
			else if (widthSelector == 1)
			{
				widthTable = TableConstants.StandardTable3;
			}
			if (sizeSelector == 0)
			{
				sizeTable = TableConstants.StandardTable1;
			}
			if (aggregateSelector == 0)
			{
				aggregateTable = TableConstants.StandardTable1;
			}
		}
		int contextUsed = flagStream.GetFlag(StringTable.Get(1247516461));
		int templateId = flagStream.GetFlag(StringTable.Get(1247516415));
		// Arithmetic mode sets up generic contexts, inherited from lastImport when the
		// context-used flag is set, before the coder is started.
		if (!huffman)
		{
			if (contextUsed != 0 && lastImport != null)
			{
				index.InitGenericContexts(templateId, lastImport.contextBuffer);
			}
			else
			{
				index.InitGenericContexts(templateId, null);
			}
			index.SetSymbolCodeLength(symbolCodeLength);
			index.Start();
		}
		int refinement = flagStream.GetFlag(StringTable.Get(1247516557));
		int refinementTemplate = flagStream.GetFlag(StringTable.Get(1247516397));
		if (refinement != 0)
		{
			if (contextUsed != 0 && lastImport != null)
			{
				index.InitRefinementContexts(refinementTemplate, lastImport.refinementContextBuffer);
			}
			else
			{
				index.InitRefinementContexts(refinementTemplate, null);
			}
		}
		long[] widths = new long[rowCount];
		long height = 0L;
		cursor = 0L;
		// Each outer pass decodes one height class: a height delta, then width deltas until the
		// decoder returns no value. Heights accumulate, so deltas of 10 and then 2 give classes of
		// height 10 and 12.
		while (cursor < rowCount)
		{
			long heightDelta = 0L;
			heightDelta = ((!huffman) ? index.DecodeInteger(index.DeltaHeightContext).GetValue() : symbolReader.Decode(heightTable).GetValue());
			// A negative delta must leave the height positive; otherwise decoding stops with an
			// exception.
			if (heightDelta < 0 && -heightDelta >= height)
			{
				throw new System.ArithmeticException(StringTable.Get(1247516322));
			}
			height += heightDelta;
			long width = 0L;
			long totalWidth = 0L;
			long classStart = cursor;
			while (true)
			{
				ReadResult result = huffman ? symbolReader.Decode(widthTable) : index.DecodeInteger(index.DeltaWidthContext);
				if (!result.HasValue())
				{
					break;
				}
				long widthDelta = result.GetValue();
				if (widthDelta < 0 && -widthDelta >= width && ByteReader.Verbose)
				{
					System.Console.WriteLine(StringTable.Get(1247516265));
				}
				width += widthDelta;
				// Huffman mode without refinement only records widths here, because the pixels of
				// the whole class are read afterwards as one collective bitmap.
				if (huffman && refinement == 0)
				{
					widths[cursor] = width;
					totalWidth += width;
				}
				else if (refinement == 1)
				{
					// An instanceCount of 1 refines a single existing symbol by the decoded
					// offset. Any other count builds an aggregate by text decoding over the
					// symbols decoded so far.
					long instanceCount = ((!huffman) ? index.DecodeInteger(index.AggregateContext).GetValue() : symbolReader.Decode(aggregateTable).GetValue());
					if (instanceCount == 1L)
					{
						long referenceId = ((!huffman) ? index.DecodeSymbolId((long)symbolCodeLength, index.SymbolIdContext) : reader.ReadBits(symbolCodeLength));
						long deltaX = ((!huffman) ? index.DecodeInteger(index.RefinementXContext).GetValue() : symbolReader.Decode(TableConstants.StandardTable15).GetValue());
						long deltaY = ((!huffman) ? index.DecodeInteger(index.RefinementYContext).GetValue() : symbolReader.Decode(TableConstants.StandardTable15).GetValue());
						// In Huffman mode the reader is byte-aligned and index is restarted before
						// the refinement bitmap is decoded.
						if (huffman)
						{
							reader.AlignToByte();
							index.Start();
						}
						if (referenceId < 0 || referenceId >= symbols.Length)
						{
							throw new System.IO.InvalidDataException("Invalid symbol dictionary segment.");
						}
						BitSource reference = symbols[referenceId];
						BitSource refined = new BitSource(width, height, index, symbolReader, huffmanTable);
						refined.DecodeRefinement((long)refinementTemplate, false, reference, deltaX, deltaY, refinementTemplateX, refinementTemplateY);
						symbols[importedCount + cursor] = refined;
					}
					else
					{
						BitSource aggregate = new BitSource(width, height, index, symbolReader, huffmanTable);
						aggregate.DecodeText(huffman, true, instanceCount, 0L, importedCount + cursor, null, symbolCodeLength, symbols, 0, 0, false, 1, 0, TableConstants.StandardTable6, TableConstants.StandardTable8, TableConstants.StandardTable11, TableConstants.StandardTable15, TableConstants.StandardTable15, TableConstants.StandardTable15, TableConstants.StandardTable15, TableConstants.StandardTable1, refinementTemplate, refinementTemplateX, refinementTemplateY, reader);
						symbols[importedCount + cursor] = aggregate;
					}
				}
				else
				{
					BitSource symbol = new BitSource(width, height, index, symbolReader, huffmanTable);
					symbol.DecodeGeneric(false, templateId, false, false, null, templateX, templateY, 0L);
					symbols[importedCount + cursor] = symbol;
				}
				cursor++;
			}
			// Only Huffman mode without refinement reaches the collective bitmap step; every other
			// mode has already stored each symbol.
			if (!huffman || refinement != 0)
			{
				continue;
			}
			long bitmapSize = symbolReader.Decode(sizeTable).GetValue();
			reader.AlignToByte();
			BitSource collective = new BitSource(totalWidth, height, index, symbolReader, huffmanTable);
			// A size of zero means the collective bitmap is stored uncompressed; any other size is
			// generically decoded from bitmapSize.
			if (bitmapSize == 0L)
			{
				long remainingBits = totalWidth % 8;
				// Each row takes ceil(totalWidth / 8) bytes, and the unused low bits of the last
				// byte are skipped. For totalWidth 10 there are 2 bytes per row, remainingBits is
				// 2, and only bits 7 and 6 of the last byte are read.
				int bytesPerRow = (int)System.Math.Ceiling((double)totalWidth / 8.0);
				short[] packed = new short[height * (totalWidth + 7 >> 3)];
				reader.ReadBytes(packed);
				short[][] rowData = new short[height][];
				int packedIndex = 0;
				for (int i = 0; i < height; i++)
				{
					rowData[i] = new short[bytesPerRow];
					for (int j = 0; j < bytesPerRow; j++)
					{
						rowData[i][j] = packed[packedIndex];
						packedIndex++;
					}
				}
				int row = 0;
				int column = 0;
				for (int k = 0; k < height; k++)
				{
					for (int l = 0; l < bytesPerRow; l++)
					{
						// Pixels are taken most significant bit first, and the row advances and
						// the column resets only after each row's last byte.
						if (l == bytesPerRow - 1)
						{
							short lastByte = rowData[k][l];
							for (int bit = 7; bit >= (remainingBits == 0 ? 0 : 8 - remainingBits); bit--)
							{
								short mask = (short)(1 << bit);
								int pixel = (lastByte & mask) >> bit;
								collective.SetPixel(column, row, pixel);
								column++;
							}
							row++;
							column = 0;
						}
						else
						{
							short value = rowData[k][l];
							for (int bit = 7; bit >= 0; bit--)
							{
								short mask = (short)(1 << bit);
								int pixel = (value & mask) >> bit;
								collective.SetPixel(column, row, pixel);
								column++;
							}
						}
					}
				}
			}
			else
			{
				collective.DecodeGeneric(true, 0, false, false, null, null, null, bitmapSize);
			}
			long offset = 0L;
			// The collective bitmap is split from left to right by the recorded widths: widths 3
			// and 5 give symbols from columns 0-2 and 3-7.
			for (long k = classStart; k < cursor; k++)
			{
				symbols[importedCount + k] = collective.Extract(offset, 0L, widths[k], height);
				offset += widths[k];
			}
		}
		cells = new BitSource[columnCount];
		long exportIndex = (cursor = 0L);
		bool exporting = false;
		// Export runs alternate between skipped and exported, starting with skipped. For example,
		// runs 2, 3 and 1 skip symbols 0-1, export symbols 2-4, then skip symbol 5.
		while (cursor < importedCount + rowCount)
		{
			long runLength = 0L;
			runLength = ((!huffman) ? index.DecodeInteger(index.ExportContext).GetValue() : symbolReader.Decode(TableConstants.StandardTable1).GetValue());
			// Each run must fit within the remaining symbols and, while exporting, within the
			// remaining export slots.
			if (runLength < 0 || runLength > importedCount + rowCount - cursor || (exporting && runLength > columnCount - exportIndex))
			{
				throw new System.IO.InvalidDataException("Invalid symbol dictionary segment.");
			}
			if (exporting)
			{
				for (int m = 0; m < runLength; m++)
				{
					cells[exportIndex++] = symbols[cursor++];
				}
			}
			else
			{
				cursor += runLength;
			}
			exporting = !exporting;
		}
		int retainContexts = flagStream.GetFlag(StringTable.Get(1247516432));
		// When contexts are retained in arithmetic mode, the buffers are replaced by their Clone
		// results, which later segments reach through lastImport.
		if (!huffman && retainContexts == 1)
		{
			contextBuffer = contextBuffer.Clone();
			if (refinement == 1)
			{
				refinementContextBuffer = refinementContextBuffer.Clone();
			}
		}
		reader.AlignToByte();
	}

	/// <summary>
	/// Each read consumes bytes from reader, so the order must stay: flag word, generic offsets
	/// (arithmetic mode only), refinement offsets (refinement template 0 only), export count, then
	/// new-symbol count.
	/// </summary>
	private void ReadHeader()
	{
		short[] flagBytes = new short[2];
		reader.ReadBytes(flagBytes);
		// The two flag bytes are combined big-endian, and every later GetFlag call reads from this
		// value.
		int flagValue = BitPacking.CombineBigEndian2(flagBytes);
		flagStream.SetValue(flagValue);
		if (ByteReader.Verbose)
		{
			System.Console.WriteLine(StringTable.Get(1247514918) + flagValue);
		}
		int huffmanFlag = flagStream.GetFlag(StringTable.Get(1247516563));
		int template = flagStream.GetFlag(StringTable.Get(1247516415));
		if (huffmanFlag == 0)
		{
			// Template 0 reads four offset pairs; any other template reads one.
			if (template == 0)
			{
				templateX[0] = ReadSignedByte();
				templateY[0] = ReadSignedByte();
				templateX[1] = ReadSignedByte();
				templateY[1] = ReadSignedByte();
				templateX[2] = ReadSignedByte();
				templateY[2] = ReadSignedByte();
				templateX[3] = ReadSignedByte();
				templateY[3] = ReadSignedByte();
			}
			else
			{
				templateX[0] = ReadSignedByte();
				templateY[0] = ReadSignedByte();
			}
		}
		int refinementFlag = flagStream.GetFlag(StringTable.Get(1247516557));
		int refinementTemplate = flagStream.GetFlag(StringTable.Get(1247516397));
		if (refinementFlag != 0 && refinementTemplate == 0)
		{
			refinementTemplateX[0] = ReadSignedByte();
			refinementTemplateY[0] = ReadSignedByte();
			refinementTemplateX[1] = ReadSignedByte();
			refinementTemplateY[1] = ReadSignedByte();
		}
		short[] exportedBytes = new short[4];
		reader.ReadBytes(exportedBytes);
		// The four-byte big-endian export count goes into columnCount, and the new-symbol count
		// below goes into rowCount.
		int exported = BitPacking.CombineBigEndian4(exportedBytes);
		columnCount = exported;
		if (ByteReader.Verbose)
		{
			System.Console.WriteLine(StringTable.Get(1247516210) + exported);
		}
		short[] newBytes = new short[4];
		reader.ReadBytes(newBytes);
		int newCount = BitPacking.CombineBigEndian4(newBytes);
		rowCount = newCount;
		if (ByteReader.Verbose)
		{
			System.Console.WriteLine(StringTable.Get(1247516189) + newCount);
		}
	}

	public int GetColumns()
	{
		return columnCount;
	}

	public void SetColumns(int value)
	{
		columnCount = value;
	}

	public int GetRows()
	{
		return rowCount;
	}

	public void SetRows(int value)
	{
		rowCount = value;
	}

	public BitSource[] GetCells()
	{
		return cells;
	}

	/// <summary>
	/// Exposes the flag stream that ReadHeader fills and Apply reads.
	/// </summary>
	public BitStream GetReader()
	{
		return flagStream;
	}

	public void SetReader(BitStream value)
	{
		flagStream = value;
	}

	public TableLayoutDecoder(ByteReader byteReader)
		: base(byteReader)
	{
	}
}
