/*
 * Copies pixel rows into the encoder's per-component coefficient buffers. Each time a strip of
 * rows fills, or the last pixel arrives, it pads the edges and emits that strip. What emission
 * does depends on the mode. An Analysis pass only collects colorTable, and only when optimizer
 * settings exist. Later passes rebuild the frame's QuantTable entries from colorTable. Final
 * writes the table header once and encodes blocks. When the whole image needed at most one flush,
 * WritePixels runs the remaining passes itself with fresh encoders.
 */
using System;
using System.Collections.Generic;

internal sealed class RegionRasterizer : IRenderOptions2
{
	private readonly ByteSink output;

	private JpegSettings settings;

	private readonly ColorValue colorInfo;

	private JpegBlockEncoder encoder;

	/// <summary>
	/// Counts the pixels copied so far across WritePixels calls; FlushRows treats reaching Width *
	/// Height as the end of the image.
	/// </summary>
	private int pixelsProcessed;

	/// <summary>
	/// Subtracted from the linear row-major index so that the coefficient arrays only need to hold
	/// the current strip; it moves forward by one strip's entries after each flush.
	/// </summary>
	private int bufferOffset;

	private int rowsFlushed;

	private ZenviNor.Rectangle bounds;

	private bool completed;

	private bool tablesOptimized;

	private bool headerWritten;

	private EncodeMode mode;

	private ArrayTable colorTable;

	public RegionRasterizer(ByteSink output, JpegSettings settings, ZenviNor.Rectangle bounds, ColorValue colorInfo, JpegBlockEncoder encoder, EncodeMode mode, ArrayTable colorTable)
	{
		this.output = output;
		this.settings = settings;
		this.colorInfo = colorInfo;
		pixelsProcessed = 0;
		this.bounds = bounds;
		this.mode = mode;
		this.colorTable = colorTable;
		if (this.settings == null)
		{
			this.settings = new JpegSettings();
		}
		this.encoder = encoder;
	}

	public ArrayTable GetColorTable()
	{
		if (colorTable == null)
		{
			return null;
		}
		return colorTable.dzxx();
	}

	internal EncodeMode GetPassMode()
	{
		return mode;
	}

	public void WritePixels(ZenviNor.Rectangle region, byte[] data, ZenviNor.Point sourcePoint, ZenviNor.Point targetPoint)
	{
		int component, processed, dataIndex, column, rowStart, flushes, row;
		List<HuffmanTable2[]> scanTables;
		bool morePasses;
		int rowStride;
		short[][] coefficients;
		int[] bitsPerComponent;
		IToggleable monitor;
		int index;
		JpegBlockEncoder firstEncoder, passEncoder;
		int totalPixels = bounds.Width * bounds.Height;
		int pixelsPerStrip = bounds.Width * encoder.GetStripWidth() * 8;
		rowStride = encoder.GetFrame().ahoz() * 8;
		dataIndex = 0;
		rowStart = region.Top * rowStride;
		coefficients = encoder.GetCoefficients();
		bitsPerComponent = colorInfo.CopyComponents();
		int componentCount = colorInfo.GetComponentCount();
		flushes = 0;
		monitor = AmbientContextHolder.GetCurrent();
		processed = pixelsProcessed;
		for (row = region.Top; row < region.Bottom; row++)
		{
			if (monitor != null && monitor.__naded73396b90adad5f79411c())
			{
				throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
			}
			for (column = region.Left; column < region.Right; column++)
			{
				index = rowStart + column - bufferOffset;
				for (component = 0; component < componentCount; component++)
				{
					if (bitsPerComponent[component] == 8)
					{
						coefficients[component][index] = data[dataIndex++];
					}
					else
					{
						if (bitsPerComponent[component] == 12)
						{
							// A twelve-bit component takes the byte shifted left by four, so 255
							// becomes 4080; any depth other than 8 or 12 throws.
							coefficients[component][index] = (short)(data[dataIndex++] << 4);
						}
						else
						{
							throw new System.NotSupportedException(ResourceStrings2.GetString(-923677349));
						}
					}
				}
				processed++;
				// A strip is stripWidth * 8 rows of bounds.Width pixels. With Width 100 and
				// stripWidth 2, a flush happens every 1600 pixels, and also at the final pixel
				// even when that strip is short.
				if (processed % pixelsPerStrip == 0 || processed == totalPixels)
				{
					pixelsProcessed = processed;
					FlushRows(true);
					flushes++;
					// Moves the buffer window forward by rowStride times stripWidth * 8 rows; with
					// ahoz() 10 and stripWidth 2, that is 80 * 16 = 1280 entries.
					bufferOffset += (encoder.GetFrame().ahoz() * encoder.GetStripWidth() * 64);
				}
			}
			rowStart += rowStride;
		}
		pixelsProcessed = processed;
		// The extra passes run here only when the full bounds arrived in this call and needed at
		// most one flush.
		if (flushes < 2 && region == bounds)
		{
			scanTables = null;
			morePasses = AdvanceMode();
			if (mode == EncodeMode.Final)
			{
				scanTables = encoder.CloneScanTables();
			}
			JpegSettings sourceSettings = encoder.GetSource();
			ByteSink frameSink = encoder.GetFrame().ahos().cbjz();
			firstEncoder = encoder;
			encoder = null;
			while (morePasses)
			{
				pixelsProcessed = 0;
				bufferOffset = 0;
				rowsFlushed = 0;
				tablesOptimized = false;
				// Each pass gets its own encoder, built from the first one and from the scan
				// tables cloned once the mode reached Final; the finally block disposes it even if
				// the pass throws.
				passEncoder = (encoder = new JpegBlockEncoder(firstEncoder, sourceSettings, frameSink, scanTables, mode));
				try
				{
					// Marking every pixel as processed makes the single unpadded FlushRows call
					// below also set completed.
					pixelsProcessed = (region.Width * region.Height);
					completed = false;
					FlushRows(false);
					bufferOffset = (encoder.GetFrame().ahoz() * encoder.GetStripWidth() * 64);
					morePasses = AdvanceMode();
					if (morePasses && mode == EncodeMode.Final)
					{
						scanTables = encoder.CloneScanTables();
					}
				}
				finally
				{
					if (passEncoder != null)
					{
						((IDisposable)passEncoder).Dispose();
					}
				}
				encoder = null;
			}
			firstEncoder.Dispose();
		}
	}

	/// <summary>
	/// Moves Analysis to Preliminary when NeedsProgressiveScan says so, and otherwise to Final;
	/// moves Preliminary to Final. Both cases return true. Final returns false, which ends the pass
	/// loop, and any other mode returns true unchanged.
	/// </summary>
	private bool AdvanceMode()
	{
		if (mode == EncodeMode.Analysis)
		{
			bool needsPreliminary = JpegBlockEncoder.NeedsProgressiveScan(encoder.GetSource());
			mode = (needsPreliminary ? EncodeMode.Preliminary : EncodeMode.Final);
		}
		else
		{
			if (mode == EncodeMode.Preliminary)
			{
				mode = EncodeMode.Final;
			}
			else
			{
				if (mode == EncodeMode.Final)
				{
					return false;
				}
			}
		}
		return true;
	}

	public void FlushRows(bool padEdges)
	{
		if (!completed)
		{
			int height = bounds.Height;
			int strips = ((rowsFlushed + encoder.GetStripWidth() * 8 > height) ? (height - rowsFlushed) : encoder.GetStripWidth());
			if (padEdges)
			{
				int endRow = Math.Min(bounds.Height, rowsFlushed + strips * 8);
				int rowStride = encoder.GetFrame().ahoz() * 8;
				int target = rowsFlushed * rowStride - bufferOffset + bounds.Right;
				int source = rowsFlushed * rowStride + bounds.Right - 1 - bufferOffset;
				int componentCount = colorInfo.GetComponentCount();
				short[][] coefficients = encoder.GetCoefficients();
				// Copies the last real column, bounds.Right - 1, into every column up to rowStride
				// on each row of the strip. With rowStride 16 and Right 13, columns 13 to 15
				// receive column 12. At the end of a row, target sits at the next row's start, and
				// adding bounds.Right moves it to that row's first padded column.
				for (int row = rowsFlushed; row < endRow; row++)
				{
					for (int column = bounds.Right; column < rowStride; column++)
					{
						for (int component = 0; component < componentCount; component++)
						{
							coefficients[component][target] = coefficients[component][source];
						}
						target++;
					}
					target += bounds.Right;
					source += rowStride;
				}
				rowsFlushed += Math.Min(bounds.Height, strips * 8);
				// Once all pixels are in, each component's last real row is copied into every row
				// from bounds.Bottom up to ahog() * 8; completed then makes later FlushRows calls
				// do nothing.
				if (pixelsProcessed == bounds.Width * bounds.Height)
				{
					int lastRowStart = (bounds.Bottom - 1) * 8 * encoder.GetFrame().ahoz() - bufferOffset;
					int rowLength = 8 * encoder.GetFrame().ahoz();
					int destination = bounds.Bottom * rowLength - bufferOffset;
					int paddedHeight = encoder.GetFrame().ahog() * 8;
					for (int row = bounds.Bottom; row < paddedHeight; row++)
					{
						for (int component = 0; component < colorInfo.GetComponentCount(); component++)
						{
							System.Array.Copy(encoder.GetCoefficients()[component], lastRowStart, encoder.GetCoefficients()[component], destination, rowLength);
						}
						destination += rowLength;
					}
				}
			}
			else
			{
				rowsFlushed += Math.Min(bounds.Height, strips * 8);
			}
			EmitStrip();
			completed = pixelsProcessed == bounds.Width * bounds.Height;
		}
	}

	private void EmitStrip()
	{
		// Nothing is encoded in Analysis mode; with optimizer settings, this pass only collects
		// colorTable from FlushCoefficients.
		if (mode == EncodeMode.Analysis && encoder.GetFrame().ahok().GetOptimizerSettings() != null)
		{
			colorTable = encoder.FlushCoefficients();
		}
		// WritePixels resets tablesOptimized for each extra pass, so each later pass rebuilds the
		// frame's tables from colorTable once; when colorTable is null, the existing tables stay.
		if (encoder.GetFrame().ahok().GetOptimizerSettings() != null && mode != EncodeMode.Analysis && !tablesOptimized)
		{
			Dictionary<byte, QuantTable> tables = encoder.GetFrame().ahoq();
			if (colorTable != null)
			{
				tables.Clear();
				for (byte id = 0; id < colorTable.CountEntries(); id++)
				{
					tables[id] = QuantTable.CreateTable(id, colorTable.GetBytes(id), 50, true);
				}
			}
			tablesOptimized = true;
		}
		// headerWritten is never reset, so the tables and palette are written once per instance,
		// before the first Final blocks.
		if (mode == EncodeMode.Final && !headerWritten)
		{
			foreach (QuantTable table in encoder.GetFrame().ahoq().Values)
			{
				QuantTable.WriteTables(output, new QuantTable[] { table });
			}
			PaletteRecord.WritePalette(output, encoder.GetFrame().ahoi());
			headerWritten = true;
		}
		if (mode != EncodeMode.Analysis)
		{
			encoder.EncodeBlocks(output);
		}
	}
}
