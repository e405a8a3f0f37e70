/*
 * Moves pixel samples through one reusable buffer and hands the filled buffer out at per-channel
 * stream offsets. EndOffset must run first to allocate the buffer. Process then transfers each
 * channel pass through the block reader. Whenever the buffer fills, or a pass ends under the flush
 * rule, FlushBuffer passes the contents to OnRowReady with the offset they belong at. RGB, CMYK
 * and Lab images use one pass per channel plane; other modes use a single pass that is fanned out
 * to every plane.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.Multithreading;

internal abstract class ChannelRowReader : ChannelStreamReader, ImageDataReader, ILoadable, IPartialArgb32PixelLoader, IDisposable
{
	/// <summary>
	/// Bytes one channel takes for the whole image (row bytes times height). Channel planes lie
	/// this far apart.
	/// </summary>
	private readonly long channelPlaneSize;

	private readonly IBlockReader blockReader;

	private readonly int channelPasses;

	/// <summary>
	/// True for 1-bit images whose width is not a multiple of 8. Each row there ends in a partial
	/// byte that must be stepped over.
	/// </summary>
	private readonly bool hasRowPadding;

	private ChunkedByteArray buffer;

	private long bufferCapacity;

	private long bufferPosition;

	/// <summary>
	/// Stream offset of the next data within the first channel plane, advanced at the end of each
	/// Process call.
	/// </summary>
	private long currentOffset;

	private bool disposed;

	protected abstract void OnRowReady(int channel, long bytesOffset, ChunkedByteArray data, long length);

	internal ChannelRowReader(StreamContainer container, long offset, PsdHeader2 header, IBlockReader reader)
		: base(container, offset, header)
	{
		this.blockReader = reader;
		this.channelPlaneSize = this.RowBytes() * (long)header.Height();
		this.currentOffset = this.BaseOffset();
		this.hasRowPadding = (header.Depth() == 1 && (header.Width() & 7) != 0);
		ColorModes colorMode = this.Layout().ColorMode();
		if (colorMode == ColorModes.Rgb || colorMode == ColorModes.Cmyk || colorMode == ColorModes.Lab)
		{
			this.channelPasses = (int)this.Layout().ChannelCount();
		}
		else
		{
			this.channelPasses = 1;
		}
	}

	public Rectangle GetBounds()
	{
		return new Rectangle(0, 0, this.Layout().Width(), this.Layout().Height());
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	public sealed override void EndOffset()
	{
		// The buffer is requested for one full channel plane, and the usable capacity is read back
		// from the buffer actually returned.
		int size = (int)(this.RowBytes() * (long)this.Layout().Height());
		this.buffer = amd.nas(fni.Standard).owm((long)size);
		this.bufferCapacity = this.buffer.GetLength();
		// For samples wider than a byte, capacity is rounded down to whole samples, so no sample
		// straddles a flush. For example, 16-bit depth with a 1001-byte buffer gives 1000. A
		// buffer smaller than one sample is rejected.
		if (this.Layout().Depth() > 8)
		{
			int bytesPerSample = (int)(this.Layout().Depth() / 8);
			this.bufferCapacity = this.buffer.GetLength() / (long)bytesPerSample * (long)bytesPerSample;
			if (this.bufferCapacity == 0L)
			{
				throw new FrameworkException(StringTable.DecodeString(2109617357));
			}
		}
		this.OnBufferAllocated();
	}

	public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		long processed = 0L;
		InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
		int width = rectangle.Width;
		int left = rectangle.Left;
		int depth = (int)this.Layout().Depth();
		int imageWidth = this.Layout().Width();
		int pixelCount = pixels.Length;
		for (int channel = 0; channel < this.channelPasses; channel++)
		{
			if (monitor != null && monitor.IsInterrupted)
			{
				throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
			}
			long pixelIndex = 0L;
			long offset = this.currentOffset + this.channelPlaneSize * (long)channel;
			while (pixelIndex < (long)pixelCount)
			{
				if (monitor != null && monitor.IsInterrupted)
				{
					throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
				}
				// column is the image x of the current pixel. bitOffset is where that sample
				// starts within its byte and is nonzero only for depths below 8.
				long column = pixelIndex % (long)width + (long)left;
				long bitOffset = column * (long)depth % 8L;
				// count is how many samples still fit in the buffer. For example, 5 free bytes at
				// 1-bit depth with bitOffset 3 leave 40 - 3 = 37. That is then clipped to the row
				// end for padded rows and to the pixels left.
				long count = (this.bufferCapacity - this.bufferPosition) * 8L - bitOffset;
				count /= (long)depth;
				if (this.hasRowPadding)
				{
					count = Math.Min(count, (long)(imageWidth - (int)column));
				}
				count = Math.Min(count, (long)pixelCount - pixelIndex);
				this.blockReader.ReadBlock(channel, pixels, pixelIndex, count, this.buffer, this.bufferPosition, bitOffset);
				pixelIndex += count;
				// The position advances only by whole bytes. A partial byte is picked up again
				// through the next step's bitOffset.
				this.bufferPosition += (bitOffset + count * (long)depth) / 8L;
				// A padded row ends mid-byte, so one extra byte skips its padding bits.
				if (this.hasRowPadding && column + count == (long)imageWidth)
				{
					this.bufferPosition += 1L;
				}
				// A full buffer is flushed at the current offset, and the offset moves past it so
				// the next flush continues in the same plane.
				if (this.bufferPosition == this.bufferCapacity)
				{
					this.FlushBuffer(channel, offset);
					processed += this.bufferPosition;
					offset += this.bufferPosition;
					this.bufferPosition = 0L;
				}
			}
			// Leftover bytes are flushed at the end of each pass when there are several passes.
			// With a single pass they are flushed only once the image's last pixel is reached;
			// otherwise they wait in the buffer for the next call.
			if (this.bufferPosition > 0L && (this.channelPasses > 1 || (end.X == imageWidth && end.Y == (int)this.Layout().Height())))
			{
				this.FlushBuffer(channel, offset);
				processed += this.bufferPosition;
				this.bufferPosition = 0L;
			}
		}
		// processed counts bytes over all passes, so dividing by the pass count gives the distance
		// moved within one plane.
		this.currentOffset += processed / (long)this.channelPasses;
	}

	protected virtual void OnBufferAllocated()
	{
	}

	protected virtual void OnFinish()
	{
	}

	private void Dispose(bool disposing)
	{
		if (!this.disposed)
		{
			try
			{
				if (disposing)
				{
					this.OnFinish();
				}
			}
			finally
			{
				this.disposed = true;
			}
		}
	}

	/// <summary>
	/// With a single pass, the same buffer is reported to every channel plane at the matching
	/// offset. Otherwise it goes only to the current channel.
	/// </summary>
	private void FlushBuffer(int channel, long offset)
	{
		if (this.channelPasses == 1)
		{
			for (int index = 0; index < this.Layout().ChannelCount(); index++)
			{
				long bytesOffset = offset + this.channelPlaneSize * (long)index;
				this.OnRowReady(index, bytesOffset, this.buffer, this.bufferPosition);
			}
			return;
		}
		this.OnRowReady(channel, offset, this.buffer, this.bufferPosition);
	}
}
