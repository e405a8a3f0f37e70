/*
 * Keeps an int raster either in memory as a BufferedList or in a stream behind
 * DataStreamContainer, and moves it between the two on memory events. GetPixels allocates lazily
 * through EnsurePixels when neither form exists. ApplyPalette hands the processor in-memory tiles,
 * or rows read back from the stream, restoring the stream position afterwards. Allocation that
 * throws OutOfMemoryException or OverflowException falls back to the disk cache instead of
 * propagating.
 */
using SelneNo.MemoryManagement;
using Newtonsoft.Json;
using System;
using System.Linq;
using SelneNo.Exif;
using SelneNo.FileFormats.Psd;
using System.IO;
using SelneNo.Shapes;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class Int32Raster : PixelBuffer3<int>
{
	[JsonProperty]
	private BufferedList<int> colors;
	public Int32Raster(int width, int height, BufferPool2 image, int[] values)
		: this(width, height, image)
	{
		// The value count must equal width times height, so a 10 by 4 raster needs 40 values.
		if (width * height != values.Length)
		{
			throw new System.IndexOutOfRangeException(StringDecoder.DecodeString(312990372));
		}
		BufferedList<int> colors = (this.colors = image.CreateBuffer(values, width, height));
	}
	public BufferedList<int> GetPixels()
	{
		if (colors == null && DataStreamContainer == null)
		{
			EnsurePixels();
		}
		return colors;
	}
	protected override DiskBackedBuffer __n1badb3b8fb8e75a95d99edbe()
	{
		return colors;
	}
	public override void ApplyPalette(PixelLoaderBase3 processor)
	{
		if (colors == null && DataStreamContainer == null)
		{
			return;
		}
		if (colors != null)
		{
			foreach (ImageTile<int> item in colors.EnumerateChunks(true))
			{
				processor.Process(item.bounds, item.data, item.bounds.Location, item.bounds.GetEndPoint());
			}
			return;
		}
		System.IO.Stream stream = DataStreamContainer.Stream;
		long position = stream.Position;
		DataStreamContainer.SeekBegin();
		// Each row is width ints of 4 bytes. Any chunk of another size, including a short final
		// one, throws InvalidDataException.
		int rowBytes = 4 * GetWidth();
		int[] row = new int[rowBytes / 4];
		int rowIndex = 0;
		foreach (ArraySegment<byte> segment in StreamHelpers2.ReadChunks(stream, rowBytes))
		{
			if (segment.Array == null || segment.Count != rowBytes)
			{
				throw new System.IO.InvalidDataException();
			}
			Buffer.BlockCopy(segment.Array, 0, row, 0, segment.Count);
			SelneNo.Rectangle rectangle = new SelneNo.Rectangle(0, rowIndex++, GetWidth(), 1);
			processor.Process(rectangle, row, rectangle.Location, rectangle.GetEndPoint());
		}
		stream.Position = position;
	}
	public void EnsurePixels()
	{
		if (MemoryMgr.HasBufferLimit() || ShouldUseDiskCache())
		{
			CreateTempFileCache();
			return;
		}
		try
		{
			// The pixel count is computed in long, so width times height cannot overflow int
			// before it reaches the allocator.
			BufferedList<int> buffer = MemoryMgr.cqlb((long)GetWidth() * (long)GetHeight(), true, FillColor, BufferStorage.FlatArray);
			colors = buffer;
		}
		catch (System.OutOfMemoryException)
		{
		}
		catch (System.OverflowException)
		{
		}
		// Reached when allocation threw and left colors null.
		if (colors == null)
		{
			CreateTempFileCache();
		}
	}
	public override void LoadPixels()
	{
		// Does nothing when the pixels exist only in the stream.
		if (colors != null)
		{
			foreach (ImageTile<int> item in colors.EnumerateChunks(true))
			{
				ArrayUtils2.FillRange(item.data, FillColor, 0, -1);
			}
		}
	}
	protected override void OnMemoryEvent(object imageOptions, ValueEventArgs context)
	{
		BufferedList<int> buffer = GetPixels();
		// When IsIncrease is set or disk caching is preferred, in-memory pixels are written to the
		// stream, creating the stream first if needed, and the buffer is then released.
		if (context.IsIncrease || ShouldUseDiskCache())
		{
			if (buffer != null)
			{
				if (DataStreamContainer == null)
				{
					CreateTempFileCache();
				}
				WriteToDiskCache(buffer);
				buffer.Dispose();
				colors = null;
				return;
			}
		}
		// Otherwise, pixels held only in the stream are copied back into a new array. If that
		// allocation fails, they stay in the stream.
		if (!context.IsIncrease && !ShouldUseDiskCache() && DataStreamContainer != null && colors == null)
		{
			try
			{
				buffer = MemoryMgr.cqlb((long)GetWidth() * (long)GetHeight(), true, 0, BufferStorage.FlatArray);
				CopyFromHandle(buffer, buffer.GetBufferLength2());
				colors = buffer;
			}
			catch (System.OutOfMemoryException)
			{
			}
			catch (System.OverflowException)
			{
			}
		}
	}
	private void WriteToDiskCache(BufferedList<int> cache)
	{
		int pixelSize = PixelSize;
		// The staging array holds at most 1048576 bytes, or the whole buffer's byte size if that
		// is smaller.
		byte[] array = new byte[System.Math.Min(1048576L, cache.GetBufferLength2() * pixelSize)];
		DataStreamContainer.Seek(0L, SelneNo.SeekOrigin.Begin);
		foreach (ImageTile<int> item in cache.EnumerateChunks(true))
		{
			// The tile's byte count is item.offsetY times PixelSize, and it is written in slices
			// of at most 1048576 bytes.
			int byteCount = (int)item.offsetY * pixelSize;
			for (int i = 0; i < byteCount; i += 1048576)
			{
				int count = System.Math.Min(byteCount - i, 1048576);
				Buffer.BlockCopy(item.data, i, array, 0, count);
				DataStreamContainer.Write(array, 0, count);
			}
		}
	}
}
