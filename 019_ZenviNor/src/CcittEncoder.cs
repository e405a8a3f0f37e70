/*
 * Encodes image rows as bilevel fax data into a bit writer, with the scheme picked from the
 * directory's compression: plain run-length rows, Group 3 rows led by end-of-line codes with
 * optional 2D rows, or Group 4 rows coded in 2D. Each pixel's weighted luminance is compared with
 * the current color's reference value, and a large difference closes a run, so each row becomes
 * alternating run lengths. Rows may be split across WritePixels calls, so the column, pending run,
 * reference position and run index fields carry a partial row into the next call. 2D rows are
 * coded against runs recorded from the row above, or against one full-width run at a Group 4 strip
 * start.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
internal sealed class CcittEncoder : PixelWriter3
{
	private readonly ScanlineBase scanline;

	/// <summary>
	/// Run lengths of the row being coded against, from its left edge; the 2D coder sums them to
	/// locate that row's color edges.
	/// </summary>
	private int[] referenceRuns;

	/// <summary>
	/// Runs of the row now being coded in 2D, stored at currentRunCount and promoted to
	/// referenceRuns once the row is complete.
	/// </summary>
	private int[] currentRuns;

	private int currentRunCount;

	/// <summary>
	/// Next run in referenceRuns to add to referencePosition; reset to 0 at each row start.
	/// </summary>
	private int referenceRunIndex;

	/// <summary>
	/// Total pixels consumed. Its remainders against the width and the block size place the current
	/// row and choose its coding.
	/// </summary>
	private int pixelsWritten;

	private int columnPosition;

	private int pendingRunLength;

	/// <summary>
	/// Edge on the reference row, in pixels from the row start, as summed so far by
	/// EncodeVerticalOrPass.
	/// </summary>
	private int referencePosition;

	private BitWriter6 bitWriter;

	public CcittEncoder(TiffImageOptions options, int width, int height) : base(options, width, height)
	{
		scanline = new ScanlineBase(GetImageWidth(), GetDirectory().GetPhotometric() == TiffPhotometrics.MinIsWhite);
	}

	public override void WritePixels(int[] pixels, Rectangle bounds, IPanelView panel)
	{
		if (bitWriter == null)
		{
			// Created on the first call from that call's panel; later calls keep writing through
			// the same writer.
			bitWriter = new BitWriter6(panel, GetImageWidth());
		}
		switch (GetCompression())
		{
		default:
			throw new ArgumentOutOfRangeException(string.Format(ResourceStrings2.GetString(-923689709), GetCompression()));
		case TiffCompressions.CcittRle:
			EncodeRows1D(pixels, 0, pixels.Length, GetImageWidth(), bitWriter, null, 0);
			break;
		case TiffCompressions.CcittFax3:
		{
			Group3Options group3Options = GetDirectory().GetGroup3Options();
			bool fillBits = (group3Options & Group3Options.FillBits) == Group3Options.FillBits;
			// With one row per block every row is coded 1D; with 2D encoding a block spans a
			// strip, and only its first row is coded 1D.
			int rowsPerBlock = 1;
			if ((group3Options & Group3Options.Encoding2D) == Group3Options.Encoding2D)
			{
				rowsPerBlock = GetRowsPerStrip();
			}
			else if ((group3Options & Group3Options.Uncompressed) == Group3Options.Uncompressed)
			{
				throw new NotSupportedException(ResourceStrings2.GetString(-923764090));
			}
			for (int start = 0, end = 0; start < pixels.Length; start = end)
			{
				// Each pass stops at the end of the current row: with width 100 and 250 pixels
				// written, at most 50 pixels are taken.
				end = Math.Min(pixels.Length, start + GetImageWidth() - pixelsWritten % GetImageWidth());
				if (pixelsWritten % GetImageWidth() == 0)
				{
					if (fillBits)
					{
						// Pads so the 12-bit EOL ends on a byte boundary: for example with 3 bits
						// still free, 3 - 4 + 8 = 7 zero bits.
						int padding = bitWriter.GetBitCount() % 8 - 4;
						if (padding < 0)
						{
							padding += 8;
						}
						TripleLookup fill = new TripleLookup();
						fill.SetSecond(0);
						fill.SetFirst(padding);
						bitWriter.WriteBits(fill);
					}
					// Each row starts with an end-of-line code, and the reference run index
					// restarts with it.
					WriteEndOfLine(bitWriter, group3Options, rowsPerBlock, pixelsWritten / GetImageWidth());
					referenceRunIndex = 0;
				}
				// With four rows per block and width 100, row 0 is coded 1D, rows 1 and 2 in 2D
				// with their runs recorded, and row 3 in 2D unrecorded.
				if (pixelsWritten % (GetImageWidth() * rowsPerBlock) < GetImageWidth())
				{
					if (pixelsWritten % GetImageWidth() == 0)
					{
						referenceRuns = new int[GetImageWidth() + 1];
					}
					pixelsWritten += EncodeRows1D(pixels, start, end, GetImageWidth(), bitWriter, referenceRuns, referenceRunIndex);
				}
				else if (pixelsWritten % (GetImageWidth() * rowsPerBlock) < GetImageWidth() * (rowsPerBlock - 1))
				{
					if (pixelsWritten % GetImageWidth() == 0)
					{
						currentRuns = new int[GetImageWidth() + 1];
						currentRunCount = 0;
					}
					pixelsWritten += EncodeRows2D(pixels, start, end, GetImageWidth(), bitWriter, referenceRuns, ref referenceRunIndex, currentRuns, ref currentRunCount, true);
					if (pixelsWritten % GetImageWidth() == 0)
					{
						referenceRuns = currentRuns;
					}
				}
				else
				{
					// The runs of a block's last row are not kept, because the next row starts a
					// new block coded in 1D.
					pixelsWritten += EncodeRows2D(pixels, start, end, GetImageWidth(), bitWriter, referenceRuns, ref referenceRunIndex, null, ref currentRunCount, true);
				}
			}
			break;
		}
		case TiffCompressions.CcittFax4:
		{
			int start = 0;
			int rowsPerStrip = GetRowsPerStrip();
			while (start < pixels.Length)
			{
				if (pixelsWritten % GetImageWidth() == 0)
				{
					referenceRunIndex = 0;
				}
				int end = Math.Min(pixels.Length, start + GetImageWidth() - pixelsWritten % GetImageWidth());
				if (pixelsWritten % (GetImageWidth() * rowsPerStrip) == 0)
				{
					// At each strip start the reference is one run spanning the whole width.
					referenceRuns = new int[1];
					referenceRuns[0] = GetImageWidth();
				}
				// Runs are recorded, and rows left unaligned, except on the image's last row and
				// on a strip's last row; those rows are byte-aligned instead.
				if (pixelsWritten < (GetImageHeight() - 1) * GetImageWidth() && pixelsWritten % (GetImageWidth() * rowsPerStrip) < GetImageWidth() * (rowsPerStrip - 1))
				{
					if (pixelsWritten % GetImageWidth() == 0)
					{
						currentRuns = new int[GetImageWidth() + 1];
						currentRunCount = 0;
					}
					pixelsWritten += EncodeRows2D(pixels, start, end, GetImageWidth(), bitWriter, referenceRuns, ref referenceRunIndex, currentRuns, ref currentRunCount, false);
					if (pixelsWritten % GetImageWidth() == 0)
					{
						referenceRuns = currentRuns;
					}
				}
				else
				{
					pixelsWritten += EncodeRows2D(pixels, start, end, GetImageWidth(), bitWriter, referenceRuns, ref referenceRunIndex, null, ref currentRunCount, true);
				}
				start = end;
			}
			break;
		}
		}
	}

	/// <summary>
	/// Emits pass codes while the reference row's next edge ends before this run does. It then
	/// emits a vertical code when the reference edge lies within 3 pixels of the run end. Otherwise
	/// it steps back one reference run and returns true, so the caller codes the run in horizontal
	/// mode.
	/// </summary>
	private static bool EncodeVerticalOrPass(int runStart, ref int runLength, ref int referenceEdge, int[] runs, ref int runIndex, BitWriter6 writer)
	{
		bool needsHorizontal = false;
		int runEnd = runStart + runLength;
		bool repeat = true;
		while (repeat)
		{
			repeat = false;
			if (runIndex < runs.Length)
			{
				referenceEdge += runs[runIndex];
				runIndex++;
			}
			// Backs up two runs at a time while the edge two runs earlier still lies past
			// runStart; moving in pairs keeps the edge's color.
			while (referenceEdge > runStart && runIndex > 2)
			{
				if (referenceEdge - runs[runIndex - 1] - runs[runIndex - 2] > runStart)
				{
					referenceEdge -= runs[runIndex - 1] + runs[runIndex - 2];
					runIndex -= 2;
					continue;
				}
				break;
			}
			// Moves forward in pairs until the edge passes runStart.
			while (runStart > 0 && referenceEdge <= runStart && runIndex < runs.Length - 1)
			{
				referenceEdge += runs[runIndex];
				runIndex++;
				referenceEdge += runs[runIndex];
				runIndex++;
			}
			int nextEdge = referenceEdge;
			if (runIndex < runs.Length)
			{
				nextEdge += runs[runIndex];
			}
			// With repeat still false, this continue ends the loop.
			if (nextEdge >= runEnd)
			{
				continue;
			}
			// A pass code: the reference pair ends inside this run, so coding restarts from that
			// edge.
			writer.WriteBits(TripleLookup.CreateFromFamilyFour());
			runLength -= nextEdge - runStart;
			runStart = nextEdge;
			referenceEdge = nextEdge;
			runIndex++;
			repeat = true;
		}
		int offset = referenceEdge - runEnd;
		if (offset >= -3 && offset <= 3)
		{
			TripleLookup vertical = TripleLookup.CreateFromIndex(offset);
			writer.WriteBits(vertical);
		}
		else
		{
			needsHorizontal = true;
			referenceEdge -= runs[--runIndex];
		}
		return needsHorizontal;
	}

	/// <summary>
	/// Horizontal mode sends its marker code, then two run lengths, each using the code table of
	/// the color the scanline reports for it.
	/// </summary>
	private static void EncodeHorizontal(BitWriter6 writer, ScanlineBase line, int firstRun, int secondRun)
	{
		writer.WriteBits(TripleLookup.CreateFromFamilyThree());
		WriteRunLength(writer, line.NextIndex(), firstRun);
		WriteRunLength(writer, line.CurrentIndex(), secondRun);
	}

	/// <summary>
	/// Codes a row in 2D. Each closed run is tried in vertical or pass mode first. If that fails,
	/// the run is held in firstRun and sent with the next run as a horizontal pair. The runs are
	/// recorded in newRuns when that array is given.
	/// </summary>
	private int EncodeRows2D(int[] pixels, int start, int end, int width, BitWriter6 writer, int[] runs, ref int runIndex, int[] newRuns, ref int newRunCount, bool align)
	{
		int reference = scanline.GetTableValue();
		int runLength = pendingRunLength;
		int firstRun = 0;
		bool pendingHorizontal = false;
		for (int i = start; i < end; i++)
		{
			int pixel = pixels[i];
			int red = (pixel >> 16) & 0xFF;
			int green = (pixel >> 8) & 0xFF;
			int blue = pixel & 0xFF;
			// The weighted sum is luminance × 100, so 12750 is half the full range: white
			// (255,255,255) weighs 25500 and differs from a reference of 0 by more than 12750.
			if (Math.Abs(red * 30 + green * 59 + blue * 11 - reference) > 12750)
			{
				if (newRuns != null)
				{
					newRuns[newRunCount++] = runLength;
				}
				if (pendingHorizontal)
				{
					EncodeHorizontal(writer, scanline, firstRun, runLength);
					pendingHorizontal = false;
				}
				else
				{
					pendingHorizontal = EncodeVerticalOrPass(columnPosition - runLength, ref runLength, ref referencePosition, runs, ref runIndex, writer);
					if (pendingHorizontal)
					{
						firstRun = runLength;
					}
				}
				scanline.Advance();
				reference = scanline.GetTableValue();
				runLength = 0;
			}
			runLength++;
			columnPosition++;
			if (columnPosition == width)
			{
				if (newRuns != null)
				{
					newRuns[newRunCount++] = runLength;
				}
				if (pendingHorizontal)
				{
					EncodeHorizontal(writer, scanline, firstRun, runLength);
					pendingHorizontal = false;
				}
				else
				{
					// At the row end, a run that needs horizontal mode has no partner run, so it
					// is paired with a zero-length run of the next color.
					pendingHorizontal = EncodeVerticalOrPass(columnPosition - runLength, ref runLength, ref referencePosition, runs, ref runIndex, writer);
					if (pendingHorizontal)
					{
						scanline.Advance();
						EncodeHorizontal(writer, scanline, runLength, 0);
					}
				}
				// Resets the color for the next row; the column and the reference edge restart at
				// 0.
				scanline.Reset3();
				reference = scanline.GetTableValue();
				if (align)
				{
					writer.ByteAlign();
				}
				writer.Finish();
				runLength = 0;
				columnPosition = 0;
				referencePosition = 0;
			}
		}
		// Carries an unfinished run into the next call.
		pendingRunLength = runLength;
		return end - start;
	}

	/// <summary>
	/// Codes each run as soon as it closes, using the current color's table. Every row end is
	/// byte-aligned, and runs are also recorded when a runs array is given.
	/// </summary>
	private int EncodeRows1D(int[] pixels, int start, int end, int width, BitWriter6 writer, int[] runs, int runIndex)
	{
		int reference = scanline.GetTableValue();
		int runLength = pendingRunLength;
		for (int i = start; i < end; i++)
		{
			int pixel = pixels[i];
			int red = (pixel >> 16) & 0xFF;
			int green = (pixel >> 8) & 0xFF;
			int blue = pixel & 0xFF;
			int difference = red * 30 + green * 59 + blue * 11 - reference;
			if (difference < 0)
			{
				difference = -difference;
			}
			if (difference > 12750)
			{
				if (runs != null)
				{
					runs[runIndex++] = runLength;
				}
				WriteRunLength(writer, scanline.CurrentIndex(), runLength);
				scanline.Advance();
				reference = scanline.GetTableValue();
				runLength = 0;
			}
			runLength++;
			columnPosition++;
			if (columnPosition == width)
			{
				if (runs != null)
				{
					runs[runIndex++] = runLength;
				}
				WriteRunLength(writer, scanline.CurrentIndex(), runLength);
				writer.ByteAlign();
				writer.Finish();
				scanline.Reset3();
				reference = scanline.GetTableValue();
				runLength = 0;
				columnPosition = 0;
			}
		}
		if (runs != null)
		{
			// Lets a later call continue filling the same runs array.
			referenceRunIndex = runIndex;
		}
		pendingRunLength = runLength;
		return end - start;
	}

	/// <summary>
	/// The code is the value 1 in 12 bits. With 2D encoding a tag bit is appended: 1 on a block's
	/// first row, which is coded 1D, and 0 otherwise. With four rows per block, row 4 gets value 3
	/// in 13 bits.
	/// </summary>
	private void WriteEndOfLine(BitWriter6 writer, Group3Options options, int rowsPerBlock, int rowIndex)
	{
		TripleLookup endOfLine = new TripleLookup();
		endOfLine.SetSecond(1);
		endOfLine.SetFirst(12);
		if ((options & Group3Options.Encoding2D) == Group3Options.Encoding2D)
		{
			endOfLine.SetSecond(endOfLine.GetSecond() * 2);
			if (rowIndex % rowsPerBlock == 0)
			{
				endOfLine.SetSecond(endOfLine.GetSecond() + 1);
			}
			endOfLine.SetFirst(endOfLine.GetFirst() + 1);
		}
		writer.WriteBits(endOfLine);
	}

	/// <summary>
	/// Writes a run as the largest fitting codes first, then a terminating code for the remainder.
	/// Nonzero colors use the black table and color 0 uses the white table.
	/// </summary>
	private static void WriteRunLength(BitWriter6 writer, int color, int runLength)
	{
		int[] codes;
		if (color != 0)
		{
			codes = FaxCodeTables.GetBlackCodes();
		}
		else
		{
			codes = FaxCodeTables.GetWhiteCodes();
		}
		// Repeats the longest extended code for as long as the run still covers its length.
		for (TripleLookup longestCode = TripleLookup.CreateFromTable(FaxCodeTables.GetExtendedMakeupCodes(), 12); runLength >= longestCode.GetThird(); runLength -= longestCode.GetThird())
		{
			writer.WriteBits(longestCode);
		}
		TripleLookup extendedCode = TripleLookup.CreateFromTable(FaxCodeTables.GetExtendedMakeupCodes(), 0);
		if (runLength >= extendedCode.GetThird())
		{
			// Picks the extended entry for the run's multiple of 64: 1800 gives (1800 >> 6) - 28 =
			// 0.
			int index = (runLength >> 6) - 28;
			extendedCode = TripleLookup.CreateFromTable(FaxCodeTables.GetExtendedMakeupCodes(), index);
			writer.WriteBits(extendedCode);
			runLength -= extendedCode.GetThird();
		}
		TripleLookup makeupCode = TripleLookup.CreateFromTable(codes, 64);
		if (runLength >= makeupCode.GetThird())
		{
			// Picks the makeup entry for the run's multiple of 64: 100 gives (100 >> 6) + 63 = 64,
			// the first makeup index.
			int index = (runLength >> 6) + 63;
			makeupCode = TripleLookup.CreateFromTable(codes, index);
			writer.WriteBits(makeupCode);
			runLength -= makeupCode.GetThird();
		}
		// After the makeup codes, the remainder is below 64 and indexes the terminating codes
		// directly.
		TripleLookup terminatingCode = TripleLookup.CreateFromTable(codes, runLength);
		writer.WriteBits(terminatingCode);
	}
}
