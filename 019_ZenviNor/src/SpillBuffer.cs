/*
 * Collects channel rows, RLE-encodes each channel into two sinks, and writes every sink to the
 * stream once all expected bytes have arrived. Sinks are allocated in InitEncoders-style setup
 * before rows are received and released after reading.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class SpillBuffer : ChannelDataReader
{
	/// <summary>
	/// Byte destination for an encoder; FlushTo copies what was written to a target stream.
	/// </summary>
	internal abstract class DataSink : DisposableObject, IByteWriter
	{
		public abstract void FlushTo(StreamContainer target);
		public abstract void __nc5aafe32e78245ac1f569a17(byte[] data, int count);
	}

	/// <summary>
	/// Stream-backed sink used when an in-memory array cannot be allocated. It tracks the written
	/// length so FlushTo copies exactly that many bytes from the start.
	/// </summary>
	private sealed class StreamSink : DataSink
	{
		private readonly StreamContainer stream;

		private long length;

		public StreamSink(StreamContainer stream)
		{
			this.stream = stream;
		}

		public override void __nc5aafe32e78245ac1f569a17(byte[] data, int count)
		{
			stream.Write(data, 0, count);
			length += count;
		}

		public override void FlushTo(StreamContainer target)
		{
			stream.SeekBegin();
			stream.WriteTo(target, length);
		}

		protected override void ReleaseManagedResources()
		{
			stream.Dispose();
			base.ReleaseManagedResources();
		}
	}

	/// <summary>
	/// Array-backed sink. Writes past the array's size fail in Buffer.BlockCopy, and FlushTo emits
	/// only the first offset bytes.
	/// </summary>
	private sealed class MemorySink : DataSink
	{
		private readonly byte[] buffer;

		private int offset;

		public MemorySink(byte[] buffer)
		{
			this.buffer = buffer;
		}

		public override void __nc5aafe32e78245ac1f569a17(byte[] data, int count)
		{
			Buffer.BlockCopy(data, 0, buffer, offset, count);
			offset += count;
		}

		public override void FlushTo(StreamContainer target)
		{
			target.Write(buffer, 0, offset);
		}
	}

	private RleEncoder2[] encoders;

	/// <summary>
	/// Bytes still expected across all channels: row stride times height times channel count, e.g.
	/// 10 × 4 × 3 = 120.
	/// </summary>
	private int remainingBytes;

	/// <summary>
	/// Stream position after the final flush; it stays 0 until all rows have arrived.
	/// </summary>
	private long endPosition;

	public SpillBuffer(StreamContainer stream, long offset, PsdHeader header, IPixelBlitter blitter)
		: base(stream, offset, header, blitter)
	{
		remainingBytes = GetRowStride() * header.GetHeight() * header.GetChannelCount();
	}

	public override long __n09fdbe2b2a27b92fe97bdd72()
	{
		return endPosition;
	}

	/// <summary>
	/// Each sink is first tried as a byte array and falls back to a cached stream on
	/// OutOfMemoryException. If a fallback fails, a PsdImageException is thrown. Any exception
	/// disposes whichever sinks were already created and is rethrown, so the out values are not
	/// left half-built.
	/// </summary>
	internal static void AllocateSinks(int firstSize, int secondSize, out DataSink first, out DataSink second)
	{
		second = null;
		first = null;
		try
		{
			try
			{
				first = new MemorySink(new byte[firstSize]);
			}
			catch (OutOfMemoryException)
			{
			}
			if (first == null)
			{
				try
				{
					first = new StreamSink(StreamCache.CreateStream((long)firstSize));
				}
				catch (OutOfMemoryException ex)
				{
					throw new PsdImageException(ResourceStrings2.GetString(-923670104), ex);
				}
			}
			try
			{
				second = new MemorySink(new byte[secondSize]);
			}
			catch (OutOfMemoryException)
			{
			}
			if (second == null)
			{
				try
				{
					second = new StreamSink(StreamCache.CreateStream((long)secondSize));
				}
				catch (OutOfMemoryException ex)
				{
					throw new PsdImageException(ResourceStrings2.GetString(-923670104), ex);
				}
			}
		}
		catch (Exception)
		{
			if (first != null)
			{
				first.Dispose();
			}
			if (second != null)
			{
				second.Dispose();
			}
			throw;
		}
	}

	protected override void __n52fd620ded894ae46de2dede()
	{
		int dataSize = RleEncoder2.Multiply(GetRowStride(), GetPixelFormat().GetHeight());
		// Two bytes per row, doubled for version 2. For example, height 100 gives 200 or 400
		// bytes.
		int countsSize = GetPixelFormat().GetHeight() * 2;
		if (GetPixelFormat().GetVersion() == 2)
		{
			countsSize *= 2;
		}
		encoders = new RleEncoder2[GetPixelFormat().GetChannelCount()];
		for (int channel = 0; channel < GetPixelFormat().GetChannelCount(); channel++)
		{
			DataSink first;
			DataSink second;
			AllocateSinks(countsSize, dataSize, out first, out second);
			encoders[channel] = new RleEncoder2(dataSize, GetRowStride(), GetPixelFormat().GetHeight(), GetPixelFormat().GetHeight(), second, first, GetPixelFormat().GetVersion() == 2);
		}
	}

	protected override void OnRowReady(int channel, long position, byte[] data, int count)
	{
		// The lock on the stream's SyncRoot keeps encoding, the byte count and the final
		// seek-and-flush from interleaving between calls.
		lock (GetStream().SyncRoot())
		{
			encoders[channel].Encode(data, 0, count);
			remainingBytes -= count;
			if (remainingBytes == 0)
			{
				// All primary writers are flushed before all secondary writers, channel by
				// channel, starting at the data offset.
				GetStream().Seek(GetDataOffset(), SeekOrigin.Begin);
				for (int i = 0; i < GetPixelFormat().GetChannelCount(); i++)
				{
					((DataSink)encoders[i].GetPrimaryWriter()).FlushTo(GetStream());
				}
				for (int i = 0; i < GetPixelFormat().GetChannelCount(); i++)
				{
					((DataSink)encoders[i].GetSecondaryWriter()).FlushTo(GetStream());
				}
				endPosition = GetStream().Position;
			}
		}
	}

	protected override void OnAfterRead()
	{
		for (int i = 0; i < GetPixelFormat().GetChannelCount(); i++)
		{
			// Each dispose is wrapped separately, so a failure on one sink does not stop the
			// others from being released.
			try
			{
				((IDisposable)encoders[i].GetSecondaryWriter()).Dispose();
			}
			catch (Exception)
			{
			}
			try
			{
				((IDisposable)encoders[i].GetPrimaryWriter()).Dispose();
			}
			catch (Exception)
			{
			}
		}
		base.OnAfterRead();
	}
}
