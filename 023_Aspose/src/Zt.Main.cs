/*
 * Encodes ARGB pixel blocks as CCITT bilevel fax data in one of three schemes, chosen by the
 * compression setting: per-row run lengths, T.4 (Group 3) with end-of-line codes and optional
 * two-dimensional groups, or T.6 (Group 4), where rows are coded against the row before. A pixel
 * starts a new run when its weighted gray value differs enough from the current run color's
 * reference level. The resulting runs go to a FaxBitWriter created on the first ProcessBlock call.
 * Row position, the open run and both run arrays live in fields, so a row split across several
 * ProcessBlock calls resumes where the last call stopped. Tiled images are walked tile by tile,
 * and ResetState after each tile makes every tile start from row 0.
 */
using System;

/// <summary>
/// CCITT fax encoder.
/// </summary>
[Category(CategoryKind.Encoder)]
internal sealed class CcittFaxEncoder : TransformBase, ICcittEncoder {
	/// <summary>
	/// Holds the color of the current run and its gray reference level; it is toggled at every run
	/// boundary and reset at each row end.
	/// </summary>
	[ArrayProperty]
	private ColorRunState colorState;
	/// <summary>
	/// Run lengths of the reference line (the previous row). At each group start a one-element
	/// array holding the row width stands for an all-white row.
	/// </summary>
	[ArrayProperty]
	private int[] ablack;
	/// <summary>
	/// Run lengths of the row being coded, collected while it is encoded and then used as the next
	/// reference line.
	/// </summary>
	[ArrayProperty]
	private int[] bblack;
	/// <summary>
	/// Next write position in bblack.
	/// </summary>
	[ArrayProperty]
	private int blackIndex;
	/// <summary>
	/// Read cursor into ablack, moved forward and back by EncodeVerticalMode while it searches the
	/// reference line.
	/// </summary>
	[ArrayProperty]
	private int referenceIndex;
	/// <summary>
	/// Pixels consumed since the last reset. Its remainder by the width gives the column, and its
	/// quotient gives the row number.
	/// </summary>
	[ArrayProperty]
	private int columnsPerRow;
	/// <summary>
	/// Pixels consumed in the current row; reaching the width ends the row.
	/// </summary>
	[ArrayProperty]
	private int rowLength;
	/// <summary>
	/// Length of the run still open when the last call returned, carried into the next call so runs
	/// survive block splits.
	/// </summary>
	[ArrayProperty]
	private int fillsThisRow;
	/// <summary>
	/// Position on the reference line reached by summing ablack entries; used as the changing
	/// element b1.
	/// </summary>
	[ArrayProperty]
	private int changingElement;
	/// <summary>
	/// Created lazily because the output sink is first known in ProcessBlock.
	/// </summary>
	[ArrayProperty]
	private FaxBitWriter lineEncode;
	private readonly ValueSource tileSource;

	public CcittFaxEncoder(TiffDirectory directory, int width, int height) : base(directory, width, height) {
		if (IsTiled) {
			tileSource = new ValueSource(directory, this, true);
		}
		colorState = new ColorRunState(Width(), Directory.GetPhotometric() == PhotometricInterpretation.MinIsWhite);
	}

	[ConstructorMarker]
	protected CcittFaxEncoder() {
	}

	/// <summary>Ширина строки</summary>
	public int Width() {
		// For tiled images the row width is the tile width, so row ends and reference lines follow
		// the tile.
		return IsTiled ? tileSource.GetWidth() : ImageWidth;
	}

	/// <summary>Кол-во строк</summary>
	public int Height() {
		return IsTiled ? tileSource.GetHeight() : ImageHeight;
	}

	public override void ProcessBlock(int[] data, ImageRegion region, IFlushable sink) {
		if (lineEncode == null) {
			lineEncode = new FaxBitWriter(sink, Width());
		}
		switch (Compression) {
			case TiffCompression.CcittRle:
				EncodeRle(data, region);
				return;
			case TiffCompression.CcittFax3:
				EncodeFax3(data, region);
				return;
			case TiffCompression.CcittFax4:
				EncodeFax4(data, region);
				return;
			default:
				// Any compression other than the three CCITT variants is rejected.
				throw new ArgumentOutOfRangeException(string.Format(ResourceStrings.GetString(-1405869511), Compression));
		}
	}

	/// <summary>
	/// Codes the run ending at a1 = a0 + runLength against the reference runs. It writes pass codes
	/// and a vertical code directly, or returns true when the caller must use horizontal mode. The
	/// search moves by two runs at a time, so changingElement keeps the same color parity.
	/// </summary>
	private static bool EncodeVerticalMode(
		int a0,
		ref int runLength,
		ref int changingElement,
		int[] referenceLine,
		ref int referenceIndex,
		FaxBitWriter writer) {
		var horizontal = false;

		var a1 = a0 + runLength;

		var repeat = true;
		while (repeat) {
			repeat = false;

			// find first changing element on reference line to right of a0
			if (referenceIndex < referenceLine.Length) {
				changingElement += referenceLine[referenceIndex++];
			}
			// Steps back by pairs while an earlier boundary of the same parity still lies to the
			// right of a0.
			while (changingElement > a0 && referenceIndex > 2 &&
				changingElement - referenceLine[referenceIndex - 1] - referenceLine[referenceIndex - 2] > a0) {
				changingElement -= referenceLine[referenceIndex - 1] + referenceLine[referenceIndex - 2];
				referenceIndex -= 2;
			}
			// Steps forward by pairs until the boundary passes a0; this is skipped at a0 = 0 so
			// the row's first boundary is kept.
			while (a0 > 0 && changingElement <= a0 && referenceIndex < referenceLine.Length - 1) {
				changingElement += referenceLine[referenceIndex++];
				changingElement += referenceLine[referenceIndex++];
			}

			// b2 is the boundary after b1; when the cursor is at the end of the reference runs, b2
			// equals b1.
			var b2 = changingElement;
			if (referenceIndex < referenceLine.Length) {
				b2 += referenceLine[referenceIndex];
			}

			// Pass mode: the reference run b1..b2 ends before a1, so a0 jumps to b2 and the search
			// repeats. For example, a0 = 0, run 50, b1 = 10 and b2 = 20 give one pass code, then
			// a0 = 20 and run 30.
			if (b2 < a1) {
				// pass mode
				writer.Write(FaxCode.Pass());
				runLength -= b2 - a0;
				a0 = b2;
				changingElement = b2;
				referenceIndex++;
				repeat = true;
			}
		}

		// Vertical mode applies when a1 is within three pixels of b1; for example, b1 = 42 and a1
		// = 40 give delta 2.
		var delta = changingElement - a1;

		if (delta >= -3 && delta <= 3) {
			var code = FaxCode.Vertical(delta);
			writer.Write(code);
		} else {
			// Undoes the last step so the next search starts from the prior boundary after the
			// horizontal code.
			changingElement -= referenceLine[--referenceIndex];
			horizontal = true;
		}

		return horizontal;
	}

	/// <summary>
	/// Called after the color has toggled, so the first run takes the previous color.
	/// </summary>
	private static void EncodeHorizontalMode(FaxBitWriter writer, ColorRunState colors, int firstRun, int secondRun) {
		writer.Write(FaxCode.Horizontal());
		WriteRun(writer, colors.GetPreviousColor(), firstRun); // Color first run
		WriteRun(writer, colors.GetCurrentColor(), secondRun); // Color second run
	}

	/// <summary>
	/// T.6 coding: every row is 2-D. When the row number is a multiple of RowsPerGroup, the
	/// reference resets to one full-width run.
	/// </summary>
	private void EncodeFax4(int[] data, ImageRegion region) {
		int i, end;

		if (IsTiled) {
			var source = tileSource;
			source.SetData(data, region);
			var total = source.GetWidth() * source.GetHeight();
			var rowsPerGroup = RowsPerGroup();
			var columns = Width();

			ImageRegion tile;
			while (source.TryGetNextRegion(out tile)) {
				var input = source.GetRegionData(tile);
				for (i = 0; i < total; i += columns) {
					if (columnsPerRow % columns == 0) {
						referenceIndex = 0;
					}

					end = Math.Min(total, i + columns);

					if (columnsPerRow % (columns * rowsPerGroup) == 0) {
						ablack = new int[1];
						ablack[0] = columns;
					}

					// The last image row and the last row of each group are coded without storing
					// a coding line.
					if (columnsPerRow < (Height() - 1) * columns && columnsPerRow % (columns * rowsPerGroup) < columns * (rowsPerGroup - 1)) {
						if (columnsPerRow % columns == 0) {
							bblack = new int[columns + 1];
							blackIndex = 0;
						}

						columnsPerRow += EncodeTwoDimensional(input, i, end, columns, lineEncode, ablack, ref referenceIndex, bblack, ref blackIndex, false);
						ablack = bblack;
					} else
						columnsPerRow += EncodeTwoDimensional(input, i, end, columns, lineEncode, ablack, ref referenceIndex, null, ref blackIndex, true);
				}

				ResetState();
			}
		} else {
			var rowsPerGroup = RowsPerGroup();
			for (i = 0; i < data.Length; i = end) {
				if (columnsPerRow % Width() == 0) {
					referenceIndex = 0;
				}

				// end stops at the next row boundary; for example, width 100 with 250 pixels
				// consumed allows 50 more.
				end = Math.Min(data.Length, i + Width() - columnsPerRow % Width());

				if (columnsPerRow % (Width() * rowsPerGroup) == 0) {
					ablack = new int[1];
					ablack[0] = Width();
				}

				if (columnsPerRow < (Height() - 1) * Width() && columnsPerRow % (Width() * rowsPerGroup) < Width() * (rowsPerGroup - 1)) {
					if (columnsPerRow % Width() == 0) {
						bblack = new int[Width() + 1];
						blackIndex = 0;
					}

					columnsPerRow += EncodeTwoDimensional(data, i, end, Width(), lineEncode, ablack, ref referenceIndex, bblack, ref blackIndex, false);
					// The coding line becomes the reference only once the row is complete; a
					// partial row keeps the old reference for its next chunk.
					if (columnsPerRow % Width() == 0) {
						ablack = bblack;
					}
				} else
					columnsPerRow += EncodeTwoDimensional(data, i, end, Width(), lineEncode, ablack, ref referenceIndex, null, ref blackIndex, true);
			}
		}
	}

	/// <summary>
	/// T.4 coding: each row begins with optional fill bits and an EOL. Without the 2-D option
	/// rowsPerGroup is 1, so the first branch matches every row and all rows are 1-D. With it, the
	/// first row of each group is 1-D and the rest are 2-D.
	/// </summary>
	private void EncodeFax3(int[] data, ImageRegion region) {
		var encCompression = Directory.GetT4Options();
		var fillBits = (encCompression & T4Option.FillBits) == T4Option.FillBits;
		var rowsPerGroup = 1;
		if ((encCompression & T4Option.TwoDimensionalEncoding) == T4Option.TwoDimensionalEncoding) {
			rowsPerGroup = RowsPerGroup();
		} else if ((encCompression & T4Option.UncompressedMode) == T4Option.UncompressedMode) {
			throw new NotSupportedException(ResourceStrings.GetString(-1405849782));
		}
		var writer = lineEncode;
		var columns = Width();

		if (IsTiled) {
			var source = tileSource;
			source.SetData(data, region);
			int total = source.GetWidth() * source.GetHeight();

			ImageRegion tile;
			while (source.TryGetNextRegion(out tile)) {
				var input = source.GetRegionData(tile);
				for (var i = 0; i < total; i += columns) {
					var end = Math.Min(total, i + columns);

					if (columnsPerRow % columns == 0) {
						if (fillBits) {
							// For example, a bit count of 16 gives 0 - 4 = -4, raised to 4 zero
							// bits before the 12-bit EOL.
							var linePad = writer.BitCount() % 8 - 4;
							if (linePad < 0)
								linePad += 8;
							var fill = new FaxCode();
							fill.SetBits(0);
							fill.SetLength(linePad);
							writer.Write(fill); // pad so that the end of line ends on a byte boundary
						}

						// The row number lets a 2-D EOL carry the tag that marks a 1-D row.
						WriteEndOfLine(writer, encCompression, rowsPerGroup, columnsPerRow / columns);
						referenceIndex = 0;
					}

					// First row of a group: coded 1-D, with its runs collected into a fresh ablack
					// as the reference for the rows after it.
					if (columnsPerRow % (columns * rowsPerGroup) < columns) {
						if (columnsPerRow % columns == 0) {
							ablack = new int[columns + 1];
						}

						columnsPerRow += EncodeOneDimensional(input, i, end, columns, writer, ablack, referenceIndex);
					} else if (columnsPerRow % (columns * rowsPerGroup) < columns * (rowsPerGroup - 1)) {
						if (columnsPerRow % columns == 0) {
							bblack = new int[columns + 1];
							blackIndex = 0;
						}

						columnsPerRow += EncodeTwoDimensional(input, i, end, columns, writer, ablack, ref referenceIndex, bblack, ref blackIndex, true);
						ablack = bblack;
					} else
						columnsPerRow += EncodeTwoDimensional(input, i, end, columns, writer, ablack, ref referenceIndex, null, ref blackIndex, true);
				}

				ResetState();
			}
		} else {
			var i = 0;
			while (i < data.Length) {
				var end = Math.Min(data.Length, i + columns - columnsPerRow % columns);
				if (columnsPerRow % columns == 0) {
					if (fillBits) {
						var linePad = writer.BitCount() % 8 - 4;
						if (linePad < 0)
							linePad += 8;
						var fill = new FaxCode();
						fill.SetBits(0);
						fill.SetLength(linePad);
						writer.Write(fill); // pad so that the end of line ends on a byte boundary
					}

					WriteEndOfLine(writer, encCompression, rowsPerGroup, columnsPerRow / columns);
					referenceIndex = 0;
				}

				if (columnsPerRow % (columns * rowsPerGroup) < columns) {
					if (columnsPerRow % columns == 0) {
						ablack = new int[columns + 1];
					}

					columnsPerRow += EncodeOneDimensional(data, i, end, columns, writer, ablack, referenceIndex);
				} else if (columnsPerRow % (columns * rowsPerGroup) < columns * (rowsPerGroup - 1)) {
					if (columnsPerRow % columns == 0) {
						bblack = new int[columns + 1];
						blackIndex = 0;
					}

					columnsPerRow += EncodeTwoDimensional(data, i, end, columns, writer, ablack, ref referenceIndex, bblack, ref blackIndex, true);
					if (columnsPerRow % columns == 0) {
						ablack = bblack;
					}
				} else
					columnsPerRow += EncodeTwoDimensional(data, i, end, columns, writer, ablack, ref referenceIndex, null, ref blackIndex, true);
				i = end;
			}
		}
	}

	/// <summary>
	/// Codes data[offset..count-1] as 2-D rows, continuing an open row from rowLength and
	/// fillsThisRow. Each finished run is offered to vertical mode; if that returns true, the run
	/// is held in firstRun and the next run completes a horizontal code. Returns the number of
	/// pixels consumed.
	/// </summary>
	private int EncodeTwoDimensional(int[] data, int offset, int count, int stride, FaxBitWriter writer, int[] referenceLine, ref int referenceIndex, int[] codingLine, ref int codingIndex, bool alignRow) {
		var level = colorState.GetReferenceLevel(); // Current line pixel color for first run
		var run = fillsThisRow;
		var firstRun = 0;
		var horizontal = false;
		for (var t = offset; t < count; t++) {
			// test if differs, if so then process
			var c = data[t];
			int p = (c >> 16) & 0xff, g = (c >> 8) & 0xff, b = c & 0xff;
			// The weights sum to 100, so the weighted sum spans 0 to 25500, and a change needs a
			// difference of more than half that span.
			if (Math.Abs(p * 30 + g * 59 + b * 11 - level) > 12750) {
				if (codingLine != null) {
					codingLine[codingIndex++] = run;
				}

				if (horizontal) {
					EncodeHorizontalMode(writer, colorState, firstRun, run);
					horizontal = false;
				} else {
					// a0 is the start of the run just finished, because rowLength counts the
					// pixels before the current one.
					horizontal = EncodeVerticalMode(rowLength - run, ref run, ref changingElement, referenceLine, ref referenceIndex, writer);
					if (horizontal) {
						firstRun = run;
					}
				}
				colorState.Toggle(); // save run
				level = colorState.GetReferenceLevel(); // update color
				run = 0;
			}
			run++; // otherwise just continue
			rowLength++;

			if (rowLength == stride) {
				if (codingLine != null) {
					codingLine[codingIndex++] = run;
				}

				// End of line check
				if (horizontal) {
					EncodeHorizontalMode(writer, colorState, firstRun, run);
					horizontal = false;
				} else {
					// At row end, a failed vertical attempt is closed by a horizontal code holding
					// the final run and a zero-length run.
					horizontal = EncodeVerticalMode(rowLength - run, ref run, ref changingElement, referenceLine, ref referenceIndex, writer);
					if (horizontal) {
						colorState.Toggle();
						EncodeHorizontalMode(writer, colorState, run, 0);
					}
				}

				// Resets color, position and the reference boundary so the next row starts fresh.
				colorState.ResetLine();
				level = colorState.GetReferenceLevel();
				if (alignRow) {
					writer.AlignToByte();
				}
				writer.EndRow();
				run = 0; // on to next run
				rowLength = 0;
				changingElement = 0;
			}
		}
		fillsThisRow = run; // save for next time
		return count - offset;
	}

	/// <summary>
	/// Reads the buffer into an array of its own element type. When that array is not int[], the
	/// values are packed to ARGB ints first, then passed to the array overload.
	/// </summary>
	private int EncodeTwoDimensional(IPixelBuffer input, int offset, int end, int columns, FaxBitWriter writer, int[] referenceLine, ref int referenceIndex, int[] codingLine, ref int codingIndex, bool alignRow) {
		var length = end - offset;
		var array = Array.CreateInstance(input.GetElementType(), length);
		var buffer = array as int[] ?? new int[length];
		var convert = !ReferenceEquals(array, buffer);
		var num = 0;
		var k = 0;
		while (k < length) {
			var count = Math.Min(array.Length, length - k);
			input.Read(offset + k, array, 0, count);
			if (convert) {
				WideArgbAdapter.PackLongsToArgb(array as long[], 0, buffer, 0, count);
			}
			// Indices restart at 0 because row progress is kept in the fields, not in the offset.
			num += EncodeTwoDimensional(buffer, 0, count, columns, writer, referenceLine, ref referenceIndex, codingLine, ref codingIndex, alignRow);
			k += count;
		}
		return num;
	}

	/// <summary>
	/// Write run length compression for rows
	/// </summary>
	/// <param name="data">argb row</param>
	/// <param name="region"></param>
	private void EncodeRle(int[] data, ImageRegion region) {

		// RLE keeps no reference line, so each row is coded on its own.
		if (IsTiled) {
			var source = tileSource;
			source.SetData(data, region);

			ImageRegion tile;
			while (source.TryGetNextRegion(out tile)) {
				var input = source.GetRegionData(tile);
				// Write it in one single go
				EncodeOneDimensional(input, 0, source.GetWidth() * source.GetHeight(), Width(), lineEncode, null, 0);
				ResetState();
			}
		} else
			EncodeOneDimensional(data, 0, data.Length, Width(), lineEncode, null, 0);
	}

	/// <summary>
	/// Codes 1-D rows. Each color change writes the finished run in the current color, and each row
	/// end writes the last run, aligns to a byte and ends the row. When runs is given, every run
	/// length is also stored there.
	/// </summary>
	private int EncodeOneDimensional(int[] data, int offset, int count, int stride, FaxBitWriter writer, int[] runs, int runIndex) {
		var level = colorState.GetReferenceLevel(); // Current line pixel color for first run
		var run = fillsThisRow;
		for (var i = offset; i < count; i++) {
			// test if differs, if so then process
			var c = data[i];
			int p = (c >> 16) & 0xff, g = (c >> 8) & 0xff, b = (c & 0xff);
			var pixel = p * 30 + g * 59 + b * 11 - level;
			if (pixel < 0)
				pixel = -pixel;
			if (pixel > 12750) // start new run, save old
			{
				if (runs != null) {
					runs[runIndex++] = run; // End previous run, start new run
				}
				WriteRun(writer, colorState.GetCurrentColor(), run);
				colorState.Toggle(); // save run
				level = colorState.GetReferenceLevel(); // update color
				run = 0;
			}
			run++; // otherwise just continue
			rowLength++;

			if (rowLength == stride) // End of line check
			{
				if (runs != null) {
					runs[runIndex++] = run;
				}
				WriteRun(writer, colorState.GetCurrentColor(), run);
				writer.AlignToByte();
				writer.EndRow();
				colorState.ResetLine();
				level = colorState.GetReferenceLevel();
				run = 0; // on to next run
				rowLength = 0;
			}
		}
		if (runs != null) {
			// Leaves the shared cursor at the count of runs stored.
			referenceIndex = runIndex;
		}
		fillsThisRow = run; // save for next time
		return count - offset;
	}

	private int EncodeOneDimensional(IPixelBuffer input, int offset, int end, int columns, FaxBitWriter writer, int[] runs, int runIndex) {
		var length = end - offset;
		var array = Array.CreateInstance(input.GetElementType(), length);
		var buffer = array as int[] ?? new int[length];
		var convert = !ReferenceEquals(array, buffer);
		var num = 0;
		var k = 0;
		while (k < length) {
			var count = Math.Min(array.Length, length - k);
			input.Read(offset + k, array, 0, count);
			if (convert) {
				WideArgbAdapter.PackLongsToArgb(array as long[], 0, buffer, 0, count);
			}
			num += EncodeOneDimensional(buffer, 0, count, columns, writer, runs, runIndex);
			k += count;
		}
		return num;
	}

	/// <summary>
	/// Writes the EOL as value 1 in 12 bits. With 2-D coding a 13th tag bit is appended, set when
	/// row is a multiple of rowsPerGroup; for example, row 4 with groups of 2 gives bits 3 in
	/// length 13.
	/// </summary>
	private static void WriteEndOfLine(FaxBitWriter writer, T4Option encCompression, int rowsPerGroup, int row) {
		var code = new FaxCode();
		code.SetBits(1);
		code.SetLength(12);
		if ((encCompression & T4Option.TwoDimensionalEncoding) == T4Option.TwoDimensionalEncoding) {
			code.SetBits(code.GetBits() * 2);
			if (row % rowsPerGroup == 0) {
				code.SetBits(code.GetBits() + 1);
			}
			code.SetLength(code.GetLength() + 1);
		}
		writer.Write(code);
	}

	/// <summary>
	/// Writes a run from the white or black table, depending on color. Any part at or above the
	/// longest extended makeup code is written as that code repeatedly, followed by at most one
	/// extended makeup code, at most one ordinary makeup code, and a terminating code for the
	/// remainder.
	/// </summary>
	private static void WriteRun(
		FaxBitWriter writer,
		int color,
		int runLength) {
		int[] codes;

		if (color == 0) {
			codes = FaxCodeTables.WhiteCodes();
		} else {
			codes = FaxCodeTables.BlackCodes();
		}

		var longest = FaxCode.FromTable(FaxCodeTables.ExtendedMakeupCodes(), 12);
		while (runLength >= longest.GetRunLength()) {
			runLength -= longest.GetRunLength();
			writer.Write(longest);
		}
		var value = FaxCode.FromTable(FaxCodeTables.ExtendedMakeupCodes(), 0);
		if (runLength >= value.GetRunLength()) {
			// The index treats entry i as (i + 28) * 64; for example, a run of 2000 gives 31 - 28
			// = 3.
			var v = (runLength >> 6) - 28;
			value = FaxCode.FromTable(FaxCodeTables.ExtendedMakeupCodes(), v);
			writer.Write(value);
			runLength -= value.GetRunLength();
		}
		var value2 = FaxCode.FromTable(codes, 64);
		if (runLength >= value2.GetRunLength()) {
			// length > 63
			var value3 = (runLength >> 6) + 63;
			value2 = FaxCode.FromTable(codes, value3);
			writer.Write(value2);
			runLength -= value2.GetRunLength();
		}
		var value4 = FaxCode.FromTable(codes, runLength);
		writer.Write(value4);
	}

	/// <summary>Reset codec session</summary>
	public void ResetState() {
		// Clears the run arrays, positions and carried run, and resets the writer, so the next row
		// is treated as row 0.
		ablack = bblack = null;
		blackIndex = referenceIndex = columnsPerRow = rowLength = fillsThisRow = changingElement = 0;
		lineEncode.Reset();
	}
}
