/*
 * Collects run-length-encoded rows of a PSD image for each channel, then writes the whole encoded
 * image once every expected byte has arrived. OnStart gives each channel an encoder with two
 * sinks, and each sink is an in-memory array or, when allocation fails, a stream from Cache.djss.
 * WriteBuffer feeds the encoders under the stream lock and counts bytes down. When the count hits
 * zero it writes every channel's pixel-processor sink, then every channel's output-processor sink,
 * starting at the data offset.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class PsdBufferedStream : PlanarPixelLoader
{
	private RunLengthEncoder[] encoders;

	private int remainingBytes;

	private long endPosition;

	public PsdBufferedStream(StreamContainer stream, long offset, PsdHeader header, ColorPalette2 palette) : base(stream, offset, header, palette)
	{
		// Total raw bytes expected; for example, 100 bytes per row × 50 rows × 3 channels = 15000.
		remainingBytes = GetBytesPerRow() * header.GetHeight() * header.GetChannelCount();
	}

	public override long GetElapsed()
	{
		// Stays 0 until the final write in WriteBuffer has run.
		return endPosition;
	}

	internal static void CreateBuffers(int firstSize, int secondSize, out PsdBufferedStream.BufferSink first, out PsdBufferedStream.BufferSink second)
	{
		// Both outputs start as null so the cleanup below can tell which sink was actually
		// created.
		second = null;
		first = null;
		try
		{
			try
			{
				first = new PsdBufferedStream.MemoryBufferSink(new byte[firstSize]);
			}
			catch (OutOfMemoryException)
			{
			}
			// A failed array allocation falls back to stream storage, and a PsdImageException is
			// raised only if that also runs out of memory.
			if (first == null)
			{
				try
				{
					first = new PsdBufferedStream.StreamBufferSink(Cache.djss(firstSize));
				}
				catch (OutOfMemoryException innerException)
				{
					throw new PsdImageException(StringTable.GetString(1522713891), innerException);
				}
			}
			try
			{
				second = new PsdBufferedStream.MemoryBufferSink(new byte[secondSize]);
			}
			catch (OutOfMemoryException)
			{
			}
			if (second == null)
			{
				try
				{
					second = new PsdBufferedStream.StreamBufferSink(Cache.djss(secondSize));
				}
				catch (OutOfMemoryException innerException)
				{
					throw new PsdImageException(StringTable.GetString(1522713891), innerException);
				}
			}
		}
		catch (Exception)
		{
			// On any failure, including the PsdImageException above, the sinks already created are
			// disposed before rethrowing, so nothing is leaked to the caller.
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

	protected override void OnStart()
	{
		int bufferSize = RunLengthEncoder.GetBufferSize(GetBytesPerRow(), GetHeader().GetHeight());
		// Two bytes per row, doubled for version 2; 100 rows gives 200 bytes, or 400 in version 2.
		int lengthsSize = GetHeader().GetHeight() * 2;
		if (GetHeader().GetVersion() == 2)
		{
			lengthsSize *= 2;
		}
		encoders = new RunLengthEncoder[(int)GetHeader().GetChannelCount()];
		for (int channel = 0; channel < GetHeader().GetChannelCount(); channel++)
		{
			PsdBufferedStream.BufferSink lengthsSink;
			PsdBufferedStream.BufferSink dataSink;
			CreateBuffers(lengthsSize, bufferSize, out lengthsSink, out dataSink);
			encoders[channel] = new RunLengthEncoder(bufferSize, GetBytesPerRow(), GetHeader().GetHeight(), GetHeader().GetHeight(), dataSink, lengthsSink, GetHeader().GetVersion() == 2);
		}
	}

	protected override void WriteBuffer(int channel, long position, byte[] buffer, int count)
	{
		object syncRoot = GetStream().SyncRoot;
		// Calls that share the stream are serialized, so the countdown and the final write happen
		// once and in order.
		lock (syncRoot)
		{
			encoders[channel].Encode(buffer, 0, count);
			remainingBytes -= count;
			// The write happens only when the count lands exactly on zero.
			if (remainingBytes == 0)
			{
				GetStream().Seek(GetDataOffset(), SeekOrigin.Begin);
				for (int i = 0; i < GetHeader().GetChannelCount(); i++)
				{
					((PsdBufferedStream.BufferSink)encoders[i].GetPixelProcessor()).FlushTo(GetStream());
				}
				// All channels of the first sink kind are written before any channel of the second
				// kind.
				for (int j = 0; j < GetHeader().GetChannelCount(); j++)
				{
					((PsdBufferedStream.BufferSink)encoders[j].GetOutputProcessor()).FlushTo(GetStream());
				}
				endPosition = GetStream().Position;
			}
		}
	}

	protected override void OnReleaseManaged()
	{
		for (int channel = 0; channel < GetHeader().GetChannelCount(); channel++)
		{
			// Each dispose is wrapped separately, so one failing sink does not stop the others
			// from being released.
			try
			{
				((IDisposable)encoders[channel].GetOutputProcessor()).Dispose();
			}
			catch (Exception)
			{
			}
			try
			{
				((IDisposable)encoders[channel].GetPixelProcessor()).Dispose();
			}
			catch (Exception)
			{
			}
		}
		base.OnReleaseManaged();
	}

	internal abstract class BufferSink : DisposableObject, IBufferProcessor
	{
		public abstract void FlushTo(StreamContainer stream);

		public abstract void ProcessBuffer(byte[] buffer, int length);

		protected BufferSink()
		{
		}
	}

	/// <summary>
	/// Appends into a fixed array sized at creation; Buffer.BlockCopy throws if more bytes arrive
	/// than it holds.
	/// </summary>
	private sealed class MemoryBufferSink : PsdBufferedStream.BufferSink
	{
		private readonly byte[] data;

		private int length;

		public MemoryBufferSink(byte[] data)
		{
			this.data = data;
		}

		public override void ProcessBuffer(byte[] buffer, int count)
		{
			Buffer.BlockCopy(buffer, 0, data, length, count);
			length += count;
		}

		public override void FlushTo(StreamContainer stream)
		{
			// Writes only the filled part of the array.
			stream.Write(data, 0, length);
		}
	}

	private sealed class StreamBufferSink : PsdBufferedStream.BufferSink
	{
		private readonly StreamContainer storage;

		private long length;

		public StreamBufferSink(StreamContainer storage)
		{
			this.storage = storage;
		}

		public override void ProcessBuffer(byte[] buffer, int count)
		{
			storage.Write(buffer, 0, count);
			length += count;
		}

		public override void FlushTo(StreamContainer stream)
		{
			// Rewinds the storage and copies only the bytes written so far.
			storage.SeekBegin();
			storage.WriteTo(stream, length);
		}

		protected override void ReleaseManagedResources()
		{
			storage.Dispose();
			base.ReleaseManagedResources();
		}
	}
}
