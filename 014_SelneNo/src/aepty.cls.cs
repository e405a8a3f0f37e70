/*
 * Base class for loaders that read pixel packets from a cached data stream and hand them to
 * partial pixel loaders. The packet size is fixed at construction: eight bytes when TPacket is
 * long and four bytes for any other type. LoadRegion splits a requested rectangle into horizontal
 * strips small enough to address with an int byte count, then loads each strip in turn through
 * LoadSegment, stopping at the first error. RasterLoaderAdapter exposes this through the 32-bit
 * and 64-bit loader interfaces and throws any error that comes back. The read and write helpers
 * locate rows in the stream by byte offset, as row index times row width times PacketLength.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions;

internal abstract partial class RasterLoaderBase<TPacket>
{
	protected readonly bool UseConvertToArgb;

	/// <summary>
	/// Gets the cached data that holds the data stream container.
	/// </summary>
	protected readonly CachedDataItem<TPacket> CachedData;

	protected readonly int PacketLength;

	public abstract void LoadPixels(Rectangle area, TPacket[] packet);

	protected abstract LoadError LoadPartial(IPartialArgb32PixelLoader pixelLoader, Rectangle area, IEnumerable rectangles);

	public RasterLoaderBase(bool useConvertToArgb, CachedDataItem<TPacket> cachedData)
	{
		this.UseConvertToArgb = useConvertToArgb;
		this.CachedData = cachedData;
		// PacketLength is the byte size of one TPacket, and every offset and byte count in this
		// class is multiplied by it.
		if (typeof(TPacket) == typeof(long))
		{
			this.PacketLength = 8;
		}
		else
		{
			this.PacketLength = 4;
		}
	}

	/// <summary>
	/// Both factory methods return the same adapter type, which implements both interfaces over
	/// this loader.
	/// </summary>
	public IRasterImageArgb32PixelLoader CreateArgb32Loader()
	{
		return new RasterLoaderAdapter(this);
	}

	public IRasterImageArgb64PixelLoader CreateArgb64Loader()
	{
		return new RasterLoaderAdapter(this);
	}

	/// <summary>
	/// Returns null when every strip loads, otherwise the first strip's error; later strips are not
	/// attempted after a failure.
	/// </summary>
	public LoadError LoadRegion(Rectangle area, IPartialArgb32PixelLoader pixelLoader)
	{
		LoadError exception = null;
		foreach (var rectangle in SplitRegion(area, this.PacketLength))
		{
			exception = this.LoadSegment(rectangle, pixelLoader);
			if (exception != null)
			{
				break;
			}
		}
		return exception;
	}

	public sealed partial class LoadError
	{
		readonly string _message;
		readonly LoadErrorKind _exceptionType;

		/// <summary>
		/// With raiseException set, the constructor throws at once, so no instance is ever handed
		/// back in that case.
		/// </summary>
		public LoadError(string message, LoadErrorKind exceptionType, bool raiseException)
		{
			_message = message;
			_exceptionType = exceptionType;
			if (raiseException)
			{
				this.Throw();
			}
		}

		public void Throw()
		{
			// Only the Image kind becomes an ImageException; every other kind becomes an
			// OutOfMemoryException.
			if (_exceptionType == LoadErrorKind.Image)
			{
				throw new ImageException(_message);
			}
			else
			{
				throw new OutOfMemoryException(_message);
			}
		}
	}

	protected static void ApplyPalette(int[] argb32Values, IColorPalette palette)
	{

	}

	/// <summary>
	/// Gets the rectangles.
	/// </summary>
	/// <param name="area">The area.</param>
	/// <param name="packetLength">Length of the packet.</param>
	/// <returns>Returns List of <see cref="Rectangle" /> objects.</returns>
	protected List<Rectangle> SplitRegion(Rectangle area, int packetLength)
	{
		// Get the number of bytes in buffer
		int bufferSize = area.Width * area.Height;
		// The byte count is computed in long so it cannot wrap, while the int pixel count may wrap
		// to a negative number, which the loop below also treats as too large.
		long bufferBytesCount = (long)area.Width * (long)area.Height * packetLength;

		var segmentsCount = Math.Min(4, area.Height);
		int lastScanLineIndex = area.Height;
		int scanLineLength = area.Width;
		int rowsToProcess = lastScanLineIndex;

		bool useSegments = false;

		List<Rectangle> lstRect = new List<Rectangle>();

		// Each pass doubles the strip count, capped at the row count, so the first pass already
		// uses eight strips. Example: width 40000, height 20001, PacketLength 8 gives about 6.4e9
		// bytes; one pass gives 8 strips of 20001 / 8 = 2500 rows, or 800,000,000 bytes, which
		// fits.
		while (bufferSize < 0 || bufferBytesCount > int.MaxValue)
		{
			useSegments = true;
			segmentsCount *= 2;
			segmentsCount = Math.Min(segmentsCount, lastScanLineIndex);
			rowsToProcess = lastScanLineIndex / segmentsCount;
			bufferSize = scanLineLength * rowsToProcess;
			bufferBytesCount = (long)scanLineLength * (long)rowsToProcess * packetLength;
		}
		int num = 0;

		if (useSegments)
		{
			for (; num < segmentsCount; num++)
			{
				Rectangle item = new Rectangle(area.X, area.Y + (num * rowsToProcess), scanLineLength, rowsToProcess);
				lstRect.Add(item);
			}
			// Integer division leaves rows over; in the example, 20001 - 8 * 2500 = 1 row becomes
			// a ninth strip.
			int rows = lastScanLineIndex - (rowsToProcess * segmentsCount);
			if (rows > 0)
			{
				Rectangle lastItem = new Rectangle(area.X, area.Y + (rowsToProcess * segmentsCount), scanLineLength, rows);
				lstRect.Add(lastItem);
			}
		}
		else
		{
			lstRect.Add(area);
		}
		return lstRect;
	}

	protected void WriteBlock(TPacket[] packet, int length, int y, int width)
	{
		// The staging buffer holds at most 1 MiB (1048576 bytes), so a large block is written in
		// chunks without a full-size byte copy.
		byte[] bytes = new byte[Math.Min(1048576, length)];

		// The offset assumes full rows starting at column 0. Example: y 10, width 100,
		// PacketLength 4 gives byte 4000. Buffer.BlockCopy counts in bytes, so length is a byte
		// count, not a packet count.
		long location = (long)y * (long)width * this.PacketLength;

		this.CachedData.DataStreamContainer.Seek(location, SeekOrigin.Begin);

		int scanLineDataOffset = 0;
		while (length > 0)
		{
			int lengthToWriteCurrently = Math.Min(1048576, length);
			Buffer.BlockCopy(packet, scanLineDataOffset, bytes, 0, lengthToWriteCurrently);
			this.CachedData.DataStreamContainer.Write(bytes, 0, lengthToWriteCurrently);
			scanLineDataOffset += lengthToWriteCurrently;
			length -= lengthToWriteCurrently;
		}
	}

	/// <summary>
	/// Writes the area.
	/// </summary>
	/// <param name="packet">The values.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	protected void WriteRows(TPacket[] packet, int x, int y, int width, int height)
	{
		byte[] data = new byte[width * this.PacketLength];
		for (int i = 0; i < height; i++)
		{
			System.Buffer.BlockCopy(packet, i * width * this.PacketLength, data, 0, data.Length);
			// The offset uses the cached image's full width, not the rectangle's width, so each
			// row lands at its place in the full image. Example: x 5, y 2, image width 100,
			// PacketLength 4 gives (2 * 100 + 5) * 4 = 820.
			long position = ((long)(y + i) * (long)this.CachedData.GetWidth() + x) * this.PacketLength;
			this.CachedData.DataStreamContainer.Seek(position, SeekOrigin.Begin);
			this.CachedData.DataStreamContainer.Write(data, 0, data.Length);
		}
	}

	/// <summary>
	/// Reads the row.
	/// </summary>
	/// <param name="packet">The calculated result.</param>
	/// <param name="length">The number of bytes to read.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="width">The width.</param>
	/// <param name="error">The error.</param>
	protected void ReadBlock(TPacket[] packet, int length, int y, int width, ref LoadError error)
	{
		int read;
		byte[] bytes = new byte[Math.Min(1048576, length)];
		StreamContainer src;
		long location = (long)y * (long)width * this.PacketLength;
		src = this.CachedData.DataStreamContainer;
		src.Seek(location, SeekOrigin.Begin);
		int offset = 0;
		while (length > 0)
		{
			// A read that returns zero bytes means the stream has ended, so the loop stops instead
			// of spinning.
			read = src.Read(bytes, 0, Math.Min(1048576, length));
			if (read == 0)
			{
				break;
			}

			Buffer.BlockCopy(bytes, 0, packet, offset, read);
			offset += read;
			length -= read;
		}
		// Packets the stream could not supply are set to default. Example: 4000 bytes requested,
		// 2400 read and PacketLength 4 fill the range from packet 600 to packet 1000.
		if (length > 0)
		{
			// Clear not processed content
			ArrayHelper2.Fill(packet, default(TPacket), offset / this.PacketLength, (offset + length) / this.PacketLength);
		}
	}

	/// <summary>
	/// Reads the area.
	/// </summary>
	/// <param name="packet">The values to return.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="error">The error.</param>
	protected void ReadRows(TPacket[] packet, int x, int y, int width, int height, ref LoadError error)
	{
		byte[] bytes = new byte[width * this.PacketLength];
		var dataStreamContainer = this.CachedData.DataStreamContainer;
		int neededBytesRead = 0;
		for (int i = 0; i < height; i++)
		{
			long location = ((long)(y + i) * (long)this.CachedData.GetWidth() + x) * this.PacketLength;
			dataStreamContainer.Seek(location, SeekOrigin.Begin);
			var readCount = dataStreamContainer.Read(bytes, 0, bytes.Length);
			// After a read that returns nothing, the buffer still holds the previous row's bytes;
			// clearing the count read last time keeps that row from being copied again.
			if (readCount == 0 && neededBytesRead > 0)
			{
				ArrayHelper2.ClearRange(bytes, 0, neededBytesRead);
			}

			Buffer.BlockCopy(bytes, 0, packet, i * width * this.PacketLength, bytes.Length);
			// Records how many bytes of the shared buffer this row filled, for use in the next
			// row's check.
			neededBytesRead = readCount;
		}
	}

	private void ReadRawLine(int lineNumberIndex, Rectangle area, IPartialArgb32PixelLoader pixelLoader)
	{
		long[] values;
		// Only a long FillValue is accepted here; any other type goes to the ArgumentException
		// below with the type name appended.
		IConvertible convertible = this.CachedData.FillValue as IConvertible;
		if (convertible is long)
		{
			long defColor = (long)convertible;
			values = new long[lineNumberIndex];
			// A new array is already zero, so the fill loop runs only for a nonzero value or when
			// a palette is set.
			if (defColor != 0 || this.CachedData.ColorPalette != null)
			{
				long local_0 = defColor;
				for (int i = 0; i < values.Length; i++)
				{
					values[i] = local_0;
				}
			}
			(pixelLoader as IPartialArgb64PixelLoader).Process64(area, values, area.Location, new Point(area.Right, area.Bottom));
		}
		else
		{
			throw new ArgumentException(StringTable.GetString(1522712377) + this.CachedData.FillValue.GetType().Name);
		}
	}

	private void ReadRawLine32(int lineNumberIndex, Rectangle area, IPartialArgb32PixelLoader pixelLoader)
	{
		int[] values;
		IConvertible convertible = this.CachedData.FillValue as IConvertible;
		if (convertible is int)
		{
			// Mirrors ReadRawLine for int values; with a palette, the value is passed through
			// ApplyPalette in a one-element array and the element read back is used for every
			// entry.
			int defColor = (int)convertible;
			values = new int[lineNumberIndex];
			if (defColor != 0 || this.CachedData.ColorPalette != null)
			{
				int localDefColor = defColor;
				if (this.CachedData.ColorPalette != null)
				{
					int[] argb32Values = new int[] { localDefColor };
					ApplyPalette(argb32Values, this.CachedData.ColorPalette);
					localDefColor = argb32Values[0];
				}

				for (int i = 0; i < values.Length; i++)
				{
					values[i] = localDefColor;
				}
			}
			pixelLoader.Process(area, values, area.Location, new Point(area.Right, area.Bottom));
		}
		else
		{
			throw new ArgumentException(StringTable.GetString(1522712331) + this.CachedData.FillValue.GetType().Name);
		}
	}

	protected sealed class RasterLoaderAdapter : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IRasterImageArgb64PixelLoader
	{

		private readonly RasterLoaderBase<TPacket> _packetReader;

		public RasterLoaderAdapter(RasterLoaderBase<TPacket> packetReader)
		{
			this._packetReader = packetReader;
		}

		/// <summary>
		/// No raw data is offered: RawDataSettings and LoadRawData both throw
		/// NotSupportedException.
		/// </summary>
		public bool IsRawDataAvailable
		{
			get { return false; }
		}

		public RawDataSettings RawDataSettings
		{
			get { throw new NotSupportedException(); }
		}

		public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
		{
			// LoadRegion returns its error instead of throwing, so the adapter throws it here and
			// callers see an ImageException or an OutOfMemoryException.
			var exception = this._packetReader.LoadRegion(rectangle, pixelLoader);

			// If there was an error while reading throw an exception
			if (exception != null)
			{
				exception.Throw();
			}
		}

		public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
		{
			throw new NotSupportedException();
		}

		public void LoadPartialArgb64Pixels(Rectangle rectangle, IPartialArgb64PixelLoader pixelLoader)
		{
			// The 64-bit loader is passed where a 32-bit loader is expected, so it goes through
			// the same strip splitting and error handling.
			var exception = this._packetReader.LoadRegion(rectangle, pixelLoader);

			// If there was an error while reading throw an exception
			if (exception != null)
			{
				exception.Throw();
			}
		}
	}
}
