/*
 * Splits a pixel region into tiles and hands them one at a time to a source. When memory checks or
 * allocations fail, it shrinks the tile height first and then the tile width. It can also reorder
 * rows into four interlace passes. RectangleTiler builds the list of regions and picks a
 * processing loop based on whether the source also exposes size statistics. Both loops drive a
 * private TileCursor, which holds the current tile size and position across retries. The other
 * classes hold plain values or read and write fixed binary layouts field by field, and each read
 * side follows the same field order as its write side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Text;
using SelneNo;
using SelneNo.ProgressManagement;
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal sealed class RectangleTiler
{
	/// <summary>
	/// Passed to AllocatorFactory.GetSharedAllocator on every memory check in this class, including
	/// inside TileCursor. As a public static field it is shared by all concurrent tiling calls.
	/// </summary>
	public static MatchMode2 MemoryChecker;

	public static void ProcessInterlaced(SelneNo.Rectangle area, int width, int height, IPixelSource source, IProgressSource progress)
	{
		// The area must lie inside the width by height image, because the interlace passes below
		// emit full-width rows up to height.
		if (area.Bottom > height)
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522787432), StringTable.GetString(1522787421));
		if (area.Right > width)
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522787368), StringTable.GetString(1522787357));
		ProcessRegion(area, source, SelneNo.ProcessingType.Interlaced8, width, height, progress);
	}

	public static void ProcessRegion(SelneNo.Rectangle area, IPixelSource source, IProgressSource progress)
	{
		ProcessRegion(area, source, SelneNo.ProcessingType.Default, 0, 0, progress);
	}

	/// <summary>
	/// In Default mode the whole area becomes one region and width and height go unused. In
	/// Interlaced8 mode, full-width one-pixel rows are listed in pass order, and the deepest pass
	/// any row of the area needs decides how many passes are emitted.
	/// </summary>
	private static void ProcessRegion(SelneNo.Rectangle area, IPixelSource source, SelneNo.ProcessingType processingType, int width, int height, IProgressSource progress)
	{
		if (source == null)
			throw new System.ArgumentNullException(StringTable.GetString(1522787566));
		// Zero or negative sizes and negative origins are rejected before any region is built, so
		// TileCursor never receives an empty rectangle.
		if (area.Width <= 0 || area.Height <= 0 || (area.Left < 0 || area.Top < 0))
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522787539), StringTable.GetString(1522787524));
		System.Collections.Generic.List<SelneNo.Rectangle> regions = new System.Collections.Generic.List<SelneNo.Rectangle>(0);
		if (processingType == SelneNo.ProcessingType.Interlaced8)
		{
			int passLevel = 0;
			int limit = area.Bottom;
			// An area of eight or more rows must contain an odd row, so it always reaches the
			// deepest pass and the scan below is skipped.
			if (area.Height >= 8)
			{
				passLevel = 4;
			}
			else
			{
				// Row classes: odd rows belong to pass 4, rows 2 mod 4 to pass 3, rows 4 mod 8 to
				// pass 2, and rows 0 mod 8 to pass 1. An odd row settles the level at once.
				// Example: an area holding only row 4 gives level 2.
				for (int row = area.Top; row < limit; ++row)
				{
					if (row % 2 == 1)
					{
						passLevel = 4;
						break;
					}

					if (row % 4 == 2)
					{
						passLevel = 3;
					}
					else
					{
						int phase = row % 8;
						if (phase == 4)
						{
							passLevel = System.Math.Max(passLevel, 2);
						}
						else if (phase == 0)
						{
							passLevel = System.Math.Max(passLevel, 1);
						}
					}
				}
			}
			// Only the first pass emitted stops at area.Bottom; every later pass covers the whole
			// image height. Example: level 2 with area row 4 and height 20 yields rows 4, then 0,
			// 8, 16 inserted ahead of it, giving 0, 8, 16, 4.
			if (passLevel == 4)
			{
				for (int row = 1; row < limit; row += 2)
				{
					regions.Add(new SelneNo.Rectangle(0, row, width, 1));
				}

				limit = height;
			}
			if (passLevel >= 3)
			{
				// Each shallower pass is inserted at the front in ascending order, so the final
				// list runs pass 1, 2, 3, 4.
				int insertAt = 0;
				for (int row = 2; row < limit; row += 4)
				{
					regions.Insert(insertAt++, new SelneNo.Rectangle(0, row, width, 1));
				}

				limit = height;
			}
			if (passLevel >= 2)
			{
				int insertAt = 0;
				for (int row = 4; row < limit; row += 8)
				{
					regions.Insert(insertAt++, new SelneNo.Rectangle(0, row, width, 1));
				}

				limit = height;
			}
			if (passLevel >= 1)
			{
				int insertAt = 0;
				for (int row = 0; row < limit; row += 8)
				{
					regions.Insert(insertAt++, new SelneNo.Rectangle(0, row, width, 1));
				}
			}
		}
		else
		{
			regions.Add(area);
		}
		// Sources that report sizes and memory state get the pre-checked loop. Other sources are
		// only adjusted after an exception.
		IRectangleStatistics statistics = source as IRectangleStatistics;
		if (statistics != null)
			ProcessWithStatistics(statistics, regions, progress);
		else
		{
			ProcessSimple(source, regions, progress);
		}
	}

	/// <summary>
	/// Repeats until the cursor has covered every region. Before each tile, its byte size is
	/// compared with the available memory and the shared allocator. A tile that fails is shrunk and
	/// retried at the same position rather than skipped.
	/// </summary>
	private static void ProcessWithStatistics(IRectangleStatistics source, System.Collections.Generic.IList<SelneNo.Rectangle> regions, IProgressSource progress)
	{
		SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
		RectangleTiler.TileCursor cursor = new RectangleTiler.TileCursor(regions);
		ProgressEventAdapter tracker = ProgressEventAdapter.Create(regions.Count, progress);
		while (!cursor.IsDone())
		{
			// Interruption is checked once per attempt, so a run of repeated shrink-and-retry
			// steps can still be cancelled.
			if (monitor != null && monitor.IsInterrupted)
				throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1522894518));
			ProgressHelper.HasEvent(tracker, SelneNo.ProgressManagement.EventType.RelativeProgress);
			SelneNo.Rectangle tile = cursor.CurrentTile();
			try
			{
				ulong required = source.GetRectangleSize(tile);
				ulong available = (ulong)source.GetMemoryState().GetAvailableMemory(source);
				bool canProcess;
				// An available value of 0 is treated as "no figure reported", and the decision is
				// left to the allocator alone. A positive figure below the requirement fails
				// without asking the allocator.
				if (available > 0ul)
				{
					if (available < required)
					{
						canProcess = false;
					}
					else
					{
						canProcess = AllocatorFactory.GetSharedAllocator(MemoryChecker).CanAllocate(required);
					}
				}
				else
				{
					canProcess = AllocatorFactory.GetSharedAllocator(MemoryChecker).CanAllocate(required);
				}
				if (canProcess)
				{
					source.ProcessTile(tile);
					cursor.Advance();
					// A success clears the fit flag, so the next failure starts again with the
					// halving search in ShrinkToFit.
					cursor.ClearFailure();
				}
				else
				{
					cursor.ShrinkToFit(source);
				}
				// Runs after both outcomes of the check, but is skipped when one of the handlers
				// below catches an exception.
				source.GetMemoryState().ReleaseMemory();
			}
			catch (SelneNo.CoreExceptions.LimitMemoryException limitException)
			{
				// The exception's factor divides the current tile height. Example: a 100-row tile
				// with factor 4 retries at 25 rows.
				cursor.ShrinkForMemoryFactor((int)limitException.ReduceMemoryFactor);
			}
			catch (System.OutOfMemoryException)
			{
				// After an out-of-memory failure the tile height drops to a quarter, minimum 1.
				// Example: 10 rows becomes 2.
				System.GC.Collect();
				cursor.ShrinkStep(System.Math.Max(tile.Height / 4, 1));
			}
		}
		// Only reached after every region has been processed; an interrupt or an exhausted cursor
		// leaves by exception first.
		source.GetMemoryState().Complete(source);
	}

	/// <summary>
	/// Has no memory pre-check; the tile size only changes when processing throws.
	/// </summary>
	private static void ProcessSimple(IPixelSource source, System.Collections.Generic.IList<SelneNo.Rectangle> regions, IProgressSource progress)
	{
		SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
		RectangleTiler.TileCursor cursor = new RectangleTiler.TileCursor(regions);
		ProgressEventAdapter tracker = ProgressEventAdapter.Create(regions.Count, progress);
		while (!cursor.IsDone())
		{
			if (monitor != null && monitor.IsInterrupted)
				throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1523010674));
			ProgressHelper.HasEvent(tracker, SelneNo.ProgressManagement.EventType.RelativeProgress);
			SelneNo.Rectangle tile = cursor.CurrentTile();
			try
			{
				source.ProcessTile(tile);
				cursor.Advance();
			}
			catch (SelneNo.CoreExceptions.LimitMemoryException limitException)
			{
				cursor.ShrinkForMemoryFactor((int)limitException.ReduceMemoryFactor);
			}
			catch (System.OutOfMemoryException)
			{
				System.GC.Collect();
				// Divides by 2.5 and rounds to the nearest integer, minimum 1. Example: 10 rows
				// becomes 4; 1 row gives 0.4, rounded to 0 and raised to 1.
				cursor.ShrinkStep((int)System.Math.Max(System.Math.Round(tile.Height / 2.5), 1d));
			}
		}
	}

	/// <summary>
	/// Tracks the position within the list of regions and the current tile size. There are two
	/// modes: row bands of tileHeight rows, and single rows cut into tileWidth-column pieces. Once
	/// in column mode it stays there until Reset.
	/// </summary>
	private sealed class TileCursor
	{
		private readonly SelneNo.Rectangle[] tiles;
		/// <summary>
		/// Set after one ShrinkToFit search; while set, later failures only take single ShrinkStep
		/// steps.
		/// </summary>
		private bool fitAttempted;
		private bool splitColumns;
		/// <summary>
		/// Once set, the next shrink throws OutOfMemoryException because no smaller tile is
		/// possible.
		/// </summary>
		private bool exhausted;
		private int tileHeight;
		private int tileWidth;
		private int tileIndex;
		private int rowOffset;
		private int columnOffset;

		public TileCursor(SelneNo.Rectangle area)
		{
			tiles = new SelneNo.Rectangle[]{area};
			Reset();
		}

		public TileCursor(System.Collections.Generic.IList<SelneNo.Rectangle> areas)
		{
			tiles = new SelneNo.Rectangle[areas.Count];
			ArrayCopier.CopyList(areas, tiles, tiles.Length);
			Reset();
		}

		public int TileCount()
		{
			return tiles.Length;
		}

		public bool IsDone()
		{
			return tileIndex >= TileCount();
		}

		/// <summary>
		/// Clips the nominal tile size to what remains of the current region, so the last band or
		/// piece can be smaller.
		/// </summary>
		public SelneNo.Rectangle CurrentTile()
		{
			SelneNo.Rectangle tile = tiles[tileIndex];
			return new SelneNo.Rectangle(tile.Left + columnOffset, tile.Top + rowOffset, System.Math.Min(tile.Width - columnOffset, tileWidth), System.Math.Min(tile.Height - rowOffset, tileHeight));
		}

		public bool Advance()
		{
			if (IsDone())
				return false;
			SelneNo.Rectangle tile = tiles[tileIndex];
			// In column mode each step moves one piece to the right. At the end of a row it moves
			// down by exactly one row, which relies on tileHeight being 1 in that mode.
			if (splitColumns)
			{
				columnOffset += tileWidth;
				if (columnOffset >= tile.Width)
				{
					rowOffset++;
					columnOffset = 0;
					if (rowOffset >= tile.Height)
					{
						tileIndex++;
						rowOffset = 0;
						return !IsDone();
					}
				}
			}
			else
			{
				// In row mode the offset advances by the full band height and the next region
				// starts at offset 0.
				rowOffset += tileHeight;
				columnOffset = 0;
				if (rowOffset >= tile.Height)
				{
					tileIndex++;
					rowOffset = 0;
					return !IsDone();
				}
			}
			return true;
		}

		public void ShrinkStep()
		{
			ShrinkStep(1);
		}

		/// <summary>
		/// Before column mode starts, this sets the band height, and a height of 1 switches to
		/// column mode. After that the argument is ignored and the width halves each call. Example:
		/// 100 becomes 50, 25, 12, 6, 3, 1, and the call that reaches 1 marks the cursor exhausted.
		/// </summary>
		public void ShrinkStep(int newHeight)
		{
			if (exhausted)
				throw new System.OutOfMemoryException();
			if (!splitColumns)
			{
				splitColumns = newHeight == 1;
				tileHeight = newHeight;
				return;
			}
			tileWidth = System.Math.Max(tileWidth / 2, 1);
			if (tileWidth == 1)
			{
				exhausted = true;
			}
		}

		/// <summary>
		/// The divided height is at least 1, so a large factor switches the cursor to column mode
		/// rather than producing a zero height.
		/// </summary>
		public void ShrinkForMemoryFactor(int factor)
		{
			int minimum = 1;
			SelneNo.Rectangle tile = CurrentTile();
			int newHeight = System.Math.Max(minimum, tile.Height / factor);
			ShrinkStep(newHeight);
		}

		/// <summary>
		/// Searches for the largest power-of-two fraction of the current height that fits, testing
		/// the per-row size times the candidate height. If no height fits, it switches to one-row
		/// tiles and halves the width, testing the per-column size times the candidate width.
		/// Example: a height of 10 tests 5, 2, then 1.
		/// </summary>
		public void ShrinkToFit(IRectangleStatistics statistics)
		{
			// A second failure before any success does not repeat the search; it takes one step
			// down instead.
			if (fitAttempted)
			{
				ShrinkStep();
				return;
			}
			ulong rowSize = statistics.GetRectangleOffset(CurrentTile());
			ulong columnSize = statistics.GetTotalSize();
			int height = CurrentTile().Height;
			int width = CurrentTile().Width;
			do
			{
				// The original height is never retested, because it has just failed in the caller.
				if (height > 1)
				{
					height /= 2;
					ulong required = rowSize * (ulong)height;
					ulong available = (ulong)statistics.GetMemoryState().GetAvailableMemory(statistics);
					bool fits;
					if (available > 0ul)
					{
						if (available < required)
						{
							fits = false;
						}
						else
						{
							fits = AllocatorFactory.GetSharedAllocator(RectangleTiler.MemoryChecker).CanAllocate(required);
						}
					}
					else
					{
						fits = AllocatorFactory.GetSharedAllocator(RectangleTiler.MemoryChecker).CanAllocate(required);
					}
					if (!fits)
						continue;
					tileHeight = height;
					break;
				}
				// Reached once height is 1. From here on tiles are single rows, whether or not a
				// width is found.
				if (!splitColumns)
				{
					tileHeight = 1;
					splitColumns = true;
				}
				// The width test asks the allocator first and then applies the positive
				// available-memory figure as an extra limit, the reverse of the order used for
				// heights.
				if (width > 1)
				{
					width /= 2;
					if (width >= 1)
					{
						ulong required = columnSize * (ulong)width;
						bool fits = AllocatorFactory.GetSharedAllocator(RectangleTiler.MemoryChecker).CanAllocate(required);
						if (fits)
						{
							long available = statistics.GetMemoryState().GetAvailableMemory(statistics);
							if (available > 0L && (ulong)available < required)
							{
								fits = false;
							}
						}
						if (!fits)
							continue;
						tileWidth = width;
						break;
					}
					exhausted = true;
					break;
				}
				// Already one column wide, so nothing smaller exists and the next shrink will
				// throw.
				exhausted = true;
				break;
			}
			while (height > 1 || width > 1);
			fitAttempted = true;
		}

		public void ClearFailure()
		{
			fitAttempted = false;
		}

		/// <summary>
		/// Starts from the largest height and width among all regions, so the first attempt tries a
		/// whole region in one tile. A cursor whose regions are all 1 by 1 starts out exhausted.
		/// </summary>
		private void Reset()
		{
			fitAttempted = false;
			splitColumns = false;
			exhausted = false;
			tileHeight = 0;
			tileWidth = 0;
			foreach (SelneNo.Rectangle tile in tiles)
			{
				if (tile.Height > tileHeight)
				{
					tileHeight = tile.Height;
				}
				if (tile.Width > tileWidth)
				{
					tileWidth = tile.Width;
				}
			}
			exhausted = (long)tileWidth * (long)tileHeight == 1L;
			tileIndex = 0;
			rowOffset = 0;
			columnOffset = 0;
		}
	}
}

/// <summary>
/// Holds six doubles with one getter and one setter overload per value. It does no validation or
/// composition.
/// </summary>
internal sealed class AffineTransform : ValueHolder5
{
	private double m11;
	private double m12;
	private double m21;
	private double m22;
	private double dx;
	private double dy;

	public double M11()
	{
		return m11;
	}

	public void M11(double value)
	{
		m11 = value;
	}

	public double M12()
	{
		return m12;
	}

	public void M12(double value)
	{
		m12 = value;
	}

	public double M21()
	{
		return m21;
	}

	public void M21(double value)
	{
		m21 = value;
	}

	public double M22()
	{
		return m22;
	}

	public void M22(double value)
	{
		m22 = value;
	}

	public double Dx()
	{
		return dx;
	}

	public void Dx(double value)
	{
		dx = value;
	}

	public double Dy()
	{
		return dy;
	}

	public void Dy(double value)
	{
		dy = value;
	}
}

internal sealed class UShortPayloadRecord : RecordHandlerBase
{
	private ushort recordValue;

	public ushort RecordValue()
	{
		return recordValue;
	}

	public void RecordValue(ushort value)
	{
		recordValue = value;
	}

	/// <summary>
	/// Always six bytes: a fixed big-endian 32-bit constant at offset 0, then the stored value as a
	/// big-endian 16-bit number at offset 4.
	/// </summary>
	protected override byte[] GetPayload()
	{
		byte[] payload = new byte[6];
		BigEndianConverter.WriteBytesBigEndianUInt32(1649100612u, payload, 0);
		BigEndianConverter.WriteBytesBigEndianUInt16(recordValue, payload, 4);
		return payload;
	}
}

internal sealed class EnhancedMetafileEscapeSerializer : WmfEscapeHandler2
{
	/// <summary>
	/// Reads the fixed fields in stream order. The payload is only read when the header constants
	/// match and CurrentRecordSize is between 0 and 8192. Otherwise Checked is false and the stream
	/// is left just after the fixed fields.
	/// </summary>
	public override SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeRecordBase ReadRecord(BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
	{
		SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeEnhancedMetafile result = new SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeEnhancedMetafile();
		result.ByteCount = reader.ReadUInt16();
		result.CommentIdentifier = reader.ReadInt32();
		result.CommentType = reader.ReadInt32();
		result.Version = reader.ReadInt32();
		result.Checksum = reader.ReadUInt16();
		result.Flags = reader.ReadInt32();
		result.CommentRecordCount = reader.ReadInt32();
		result.CurrentRecordSize = reader.ReadInt32();
		result.RemainingBytes = reader.ReadInt32();
		result.EnhancedMetafileDataSize = reader.ReadInt32();
		result.Checked = IsValidHeader(result);
		result.Checked = result.Checked && !(result.CurrentRecordSize < 0 || result.CurrentRecordSize > 8192);
		if (result.Checked)
			result.EnhancedMetafileData = reader.ReadBytes(result.CurrentRecordSize);
		return result;
	}

	public override void WriteRecord(SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeRecordBase record, WmfWriter writer)
	{
		SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeEnhancedMetafile metafile = record as SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeEnhancedMetafile;
		if (metafile == null)
			throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + record.GetType().Name);
		// A null payload is written as zero bytes. The written CurrentRecordSize is this length,
		// not the stored value.
		int dataLength = metafile.EnhancedMetafileData != null ? metafile.EnhancedMetafileData.Length : 0;
		// 34 is the size of the fixed fields that follow: eight 32-bit fields (32 bytes) plus the
		// 16-bit Checksum (2 bytes). The stored ByteCount is not used.
		writer.WriteUInt16(dataLength + 34);
		writer.WriteInt32(metafile.CommentIdentifier);
		writer.WriteInt32(metafile.CommentType);
		writer.WriteInt32(metafile.Version);
		writer.WriteUInt16(metafile.Checksum);
		writer.WriteInt32(metafile.Flags);
		writer.WriteInt32(metafile.CommentRecordCount);
		writer.WriteInt32(dataLength);
		writer.WriteInt32(metafile.RemainingBytes);
		writer.WriteInt32(metafile.EnhancedMetafileDataSize);
		if (dataLength > 0)
			writer.WriteBytes(metafile.EnhancedMetafileData);
	}

	/// <summary>
	/// Requires the stored identifier constant, CommentType 1, Version 65536 and Flags 0; any
	/// mismatch marks the record unchecked.
	/// </summary>
	private bool IsValidHeader(SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeEnhancedMetafile metafile)
	{
		if (metafile.CommentIdentifier != 1128680791)
			return false;
		if (metafile.CommentType != 1)
			return false;
		if (metafile.Version != 65536)
			return false;
		if (metafile.Flags != 0)
			return false;
		return true;
	}
}

[LabelAttribute]
internal sealed class SignedHeaderLoader : ImageLoaderBase
{
	/// <summary>
	/// Reads eight bytes from the current position and compares two big-endian 32-bit values with
	/// fixed constants. A short read simply reports no match.
	/// </summary>
	public bool IsMatch(SelneNo.StreamContainer stream, int index)
	{
		bool matches = false;
		byte[] header = new byte[8];
		if (stream.Read(header) == 8)
		{
			int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
			int key = BigEndianConverter.ReadBigEndianInt32(header, 4);
			matches = signature == 943868237 && 1819504742 == key;
		}
		return matches;
	}

	public ImageHeaderBase Load(SelneNo.StreamContainer stream, int index)
	{
		// Seeks to absolute offset 8, which skips those two values, then reads a big-endian 32-bit
		// length and exactly that many bytes.
		stream.Seek(8L, SelneNo.SeekOrigin.Begin);
		int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
		return new PixelLockSettings(PsdStrings.ReadBytes(stream, length));
	}
}

internal sealed class DefaultCodec : StateHolder2
{
}

internal sealed class EmfSetDiBitsToDeviceSerializer : EmfRecordHandler2
{
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
	{
		// The offsets read below are resolved from the record start, which lies 8 bytes before the
		// current position once the record header has been consumed.
		long recordStart = (reader.BaseStream.Position - 8L);
		SelneNo.FileFormats.Emf.Emf.Records.EmfSetDiBitsToDevice result = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetDiBitsToDevice(record);
		result.Bounds = RectangleSerializer.ReadRectangle(reader);
		result.XDest = reader.ReadInt32();
		result.YDest = reader.ReadInt32();
		result.XSrc = reader.ReadInt32();
		result.YSrc = reader.ReadInt32();
		result.CxSrc = reader.ReadInt32();
		result.CySrc = reader.ReadInt32();
		int headerOffset = reader.ReadInt32();
		int headerSize = reader.ReadInt32();
		int bitsOffset = reader.ReadInt32();
		int bitsSize = reader.ReadInt32();
		result.UsageSrc = (SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors)reader.ReadInt32();
		result.IStartScan = reader.ReadInt32();
		WmfDibRecord dib = new WmfDibRecord(recordStart, result.Size, headerOffset, headerSize, bitsOffset, bitsSize, (SelneNo.FileFormats.Wmf.Consts.WmfColorUsageEnum)result.UsageSrc);
		result.SourceBitmap = dib.ReadBitmap(reader);
		record = result;
		return true;
	}

	public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfSetDiBitsToDevice source = record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetDiBitsToDevice;
		RectangleSerializer.WriteRectangle(writer, source.Bounds);
		writer.Write(source.XDest);
		writer.Write(source.YDest);
		writer.Write(source.XSrc);
		writer.Write(source.YSrc);
		writer.Write(source.CxSrc);
		writer.Write(source.CySrc);
		int headerOffset, headerSize, bitsOffset, bitsSize;
		// The starting offset adds the 8 header bytes subtracted on read, plus 24 bytes for the
		// six 32-bit fields still to be written before the bitmap.
		WmfDibRecord.ComputeLayout(8 + (int)writer.BaseStream.Position + 24, source.SourceBitmap, out headerOffset, out headerSize, out bitsOffset, out bitsSize);
		writer.Write(headerOffset);
		writer.Write(headerSize);
		writer.Write(bitsOffset);
		writer.Write(bitsSize);
		writer.Write((int)source.UsageSrc);
		writer.Write(source.IStartScan);
		WmfDibRecord.WriteBitmap(writer, source.SourceBitmap, headerOffset, bitsOffset);
	}
}

[Configuration(FormatKind.Binary)]
internal sealed class FixedAsciiString : System.ICloneable
{
	/// <summary>
	/// NullChar and TerminatorChar are both the zero character, so ToString trims zeros both as
	/// terminators and as padding.
	/// </summary>
	public static readonly char NullChar = (char)0;
	public static readonly char TerminatorChar = (char)0;
	public static readonly FixedAsciiString Empty = new FixedAsciiString(false);
	public static readonly FixedAsciiString SingleNullTerminated = new FixedAsciiString(1, true);
	public static readonly FixedAsciiString Blank = new FixedAsciiString(StringTable.GetString(1522932884), 1, false, (char)0);
	public static readonly FixedAsciiString DefaultPadded = new FixedAsciiString(StringTable.GetString(1522760194), 16, false, (char)0);
	[Serialized] private readonly bool nullTerminated;
	[Serialized] private readonly int declaredLength;
	/// <summary>
	/// Defaults that apply when a constructor does not set these fields.
	/// </summary>
	[Serialized] private readonly char padChar = NullChar;
	[Serialized] private readonly string text = string.Empty;

	public FixedAsciiString(bool isNullTerminated = false)
	{
		nullTerminated = isNullTerminated;
	}

	/// <summary>
	/// The declared length is the full byte count. A terminator byte is excluded from decoding. A
	/// trailing zero or space becomes the pad character, and every trailing copy of it is trimmed.
	/// Example: the bytes "AB" plus two spaces give text "AB", pad ' ', length 4.
	/// </summary>
	public FixedAsciiString(byte[] data, bool isNullTerminated = false)
	{
		if (data == null)
			throw new System.ArgumentNullException(StringTable.GetString(1522760212));
		declaredLength = data.Length;
		nullTerminated = isNullTerminated;
		int terminatorLength = nullTerminated ? 1 : 0;
		string decoded = System.Text.Encoding.ASCII.GetString(data, 0, data.Length - terminatorLength);
		if (decoded.Length > 0)
		{
			char last = decoded[decoded.Length - 1];
			if (last == 0 || last == ' ')
			{
				padChar = decoded[decoded.Length - 1];
				text = decoded.TrimEnd(new char[]{decoded[decoded.Length - 1]});
			}
			else
			{
				text = decoded;
			}
		}
	}

	public FixedAsciiString(int length, bool isNullTerminated = false)
	{
		declaredLength = length;
		nullTerminated = isNullTerminated;
	}

	[DefaultConstructor]
	public FixedAsciiString(string value, int length, bool isNullTerminated = false, char pad = (char)0)
	{
		if (value == null)
			throw new System.ArgumentNullException(StringTable.GetString(1522760217));
		text = value;
		declaredLength = length;
		padChar = pad;
		nullTerminated = isNullTerminated;
	}

	public char GetPadChar()
	{
		return padChar;
	}

	public bool IsNullTerminated()
	{
		return nullTerminated;
	}

	public int GetDeclaredLength()
	{
		return declaredLength;
	}

	public string GetText()
	{
		return text;
	}

	/// <summary>
	/// Both values are encoded, and the joined bytes are wrapped as a non-terminated instance. The
	/// byte constructor then derives the length and pad character from those bytes instead of
	/// copying them from either operand.
	/// </summary>
	public static FixedAsciiString operator +(FixedAsciiString left, FixedAsciiString right)
	{
		if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null))
			throw new System.ArgumentNullException();
		return new FixedAsciiString(BinaryPacker.PackBytes(new object[]{left.ToBytes(), right.ToBytes()}), false);
	}

	public static bool operator ==(FixedAsciiString left, FixedAsciiString right)
	{
		if (object.ReferenceEquals(left, null))
			return object.ReferenceEquals(right, null);
		if (object.ReferenceEquals(right, null))
			return object.ReferenceEquals(left, null);
		return left.IsEqualTo(right);
	}

	public static bool operator !=(FixedAsciiString left, FixedAsciiString right)
	{
		return !(left == right);
	}

	/// <summary>
	/// Truncates or pads the value to max(length, 1 if terminated else 0) characters, then
	/// overwrites the last one with the terminator. Example: "AB", length 4, pad ' ', terminated
	/// gives "AB", a space, and a zero. Characters outside ASCII come out as '?' through
	/// Encoding.ASCII.
	/// </summary>
	public static byte[] EncodeBytes(string value, int length, bool isNullTerminated, char pad)
	{
		int minimumLength = isNullTerminated ? 1 : 0;
		char[] chars = new char[System.Math.Max(length, minimumLength)];
		for (int index = 0; index < chars.Length; ++index)
		{
			char current;
			if (index < value.Length)
			{
				current = value[index];
			}
			else
			{
				current = pad;
			}
			chars[index] = current;
		}

		if (isNullTerminated)
		{
			chars[chars.Length - 1] = TerminatorChar;
		}
		return System.Text.Encoding.ASCII.GetBytes(chars);
	}

	public override bool Equals(object obj)
	{
		return obj is FixedAsciiString && IsEqualTo((FixedAsciiString)obj);
	}

	/// <summary>
	/// Equality covers all four stored fields, matching GetHashCode, so instances with the same
	/// text but different padding differ.
	/// </summary>
	public bool IsEqualTo(FixedAsciiString other)
	{
		return text == other.text && declaredLength == other.declaredLength && padChar == other.padChar && nullTerminated == other.nullTerminated;
	}

	public override int GetHashCode()
	{
		return (((391 + text.GetHashCode()) * 23 + declaredLength.GetHashCode()) * 23 + padChar.GetHashCode()) * 23 + nullTerminated.GetHashCode();
	}

	public FixedAsciiString Duplicate()
	{
		return new FixedAsciiString(text, declaredLength, nullTerminated, padChar);
	}

	public byte[] ToBytes()
	{
		return EncodeBytes(text, declaredLength, nullTerminated, padChar);
	}

	public override string ToString()
	{
		// Encodes first, so the result reflects truncation to the declared length, then strips
		// terminators and padding.
		return System.Text.Encoding.ASCII.GetString(this.ToBytes()).TrimEnd(new char[]{TerminatorChar}).TrimEnd(new char[]{padChar});
	}

	object System.ICloneable.Clone()
	{
		return Duplicate();
	}
}

internal sealed class ReservedMarker
{
}

internal sealed class ChildNodeWalker : TextRunLayout
{
	public override System.Collections.Generic.IEnumerable<GlyphRunBounds> CreateAll(ShapeLayoutBase layout)
	{
		// A StringKeyedEntry yields exactly one glyph run built from its formatted text and
		// context. All other layouts are passed on to the base enumeration lazily.
		if (layout is StringKeyedEntry)
		{
			yield return LayoutGlyph(layout.GetFormattedText(), layout.GetContext());
			yield break;
		}
		foreach (GlyphRunBounds bounds in base.CreateAll(layout))
		{
			yield return bounds;
		}
	}
}

[LabelAttribute]
internal sealed class LayeredImageLoader : ChunkReaderBase
{
	public override bool CanDecode(SelneNo.StreamContainer stream)
	{
		return ChunkReaderBase.MatchSignature(stream, 1331849827);
	}

	public override WmfObjectBase Decode(SelneNo.StreamContainer stream)
	{
		// The reads must follow stream order: versioned header, UTF-16 name, length-prefixed key,
		// a big-endian item count, then the items.
		PrefixedValue header = ChunkReaderBase.ReadVersionedHeader(stream, typeof(NamedGroupRecord), 1331849827);
		string name = PsdStrings.ReadUtf16String(stream);
		bool isPrefixed;
		PrefixedValue key = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream, out isPrefixed), isPrefixed);
		int count = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
		if (count < 0)
			throw new System.IO.InvalidDataException();
		System.Collections.Generic.List<WmfObjectBase> items = new System.Collections.Generic.List<WmfObjectBase>();
		for (int index = 0; index < count; ++index)
		{
			// When no layer can be read at this position, the item is read instead as a
			// length-prefixed key followed by a big-endian 32-bit value.
			WmfObjectBase item = LayerReader.ReadLayer(stream.Stream);
			if (item == null)
			{
				PrefixedValue itemKey = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
				int itemValue = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
				item = new ChunkItem(itemKey, itemValue);
			}
			items.Add(item);
		}
		return new NamedGroupRecord(header, key, name, items.ToArray());
	}
}

internal sealed class ConfiguredSource : SourceBase
{
	private readonly LoadContext2 context;
	private readonly ObjectArrayList items;

	public ConfiguredSource(LoadContext2 context, ObjectArrayList items)
	{
		// Both arguments are checked before either field is assigned.
		if (context == null)
			throw new System.ArgumentNullException(StringTable.GetString(1522693579));
		if (items == null)
			throw new System.ArgumentNullException(StringTable.GetString(1522693564));
		this.context = context;
		this.items = items;
	}
}

internal sealed class EmfPlusRestoreSerializer : EmfPlusRecordSerializer
{
	/// <summary>
	/// The body holds one 32-bit stack index, written back by InitializeWrite in the same form.
	/// </summary>
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
	{
		SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRestore result = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRestore(record);
		result.StackIndex = reader.ReadInt32();
		record = result;
		return true;
	}

	public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
	{
		SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRestore restore = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRestore;
		writer.Write(restore.StackIndex);
	}
}

internal sealed class EmptyCodecStub
{
}

internal sealed class ApngFrameControlReader : ChunkBasedLoader
{
	public override ChunkType GetChunkType()
	{
		return ChunkType.fcTL;
	}

	/// <summary>
	/// Reads the fields in fixed order: five 32-bit values, two 16-bit values, then two single
	/// bytes cast to the dispose and blend enumerations.
	/// </summary>
	protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
	{
		ImageHeader5 header = new ImageHeader5();
		header.SetTag(stream.ReadInt32());
		header.SetWidth(stream.ReadInt32());
		header.SetHeight(stream.ReadInt32());
		header.SetLeft(stream.ReadInt32());
		header.SetTop(stream.ReadInt32());
		header.SetFlags(stream.ReadUInt16());
		header.SetDpi(stream.ReadUInt16());
		header.SetCompression((DisposeOp)(byte)stream.ReadByte());
		header.SetColorSpace((BlendOp)(byte)stream.ReadByte());
		return header;
	}
}

[LabelAttribute]
internal sealed class DefaultSourceFactory : IPageSource
{
	/// <summary>
	/// Returns a new CadLayerRecord on each call.
	/// </summary>
	public CadEntity8 GetPage()
	{
		return new CadLayerRecord();
	}
}
