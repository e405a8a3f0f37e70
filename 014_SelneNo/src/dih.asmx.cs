/*
 * Feeds pixel bytes into a PNG scanline loader that writes through a ZlibStreamWriter over the
 * given stream. Process routes each rectangle: a whole-image one goes out as all seven interlace
 * passes or as plain rows, full-width or one-row pieces of a non-interlaced image go out as rows
 * or are stitched together in AppendPartialRow, and anything else goes to EncodeRectangle.
 * SetRawData instead takes a complete interlaced image and encodes its passes at once. GetLoader
 * creates the scanline loader lazily and shares it across these paths; Finish completes the
 * compressed stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Multithreading;

internal sealed partial class PartialRawLoader : DisposableObject, IPartialRawDataLoader, ICacheHolder
{
	public PartialRawLoader(Stream stream, PngImageState state, BufferPool2 pool)
	{
		this.imageState = state;
		this.bufferPool = pool;
		this.bounds = state.Bounds;
		this.writer = new ZlibStreamWriter(stream, state.PngCompressionLevel);
		this.sampleLength = state.SampleLen;
		this.rowByteCount = state.GetRowByteCount(this.bounds.Width);
		// Below 8 bits per sample the buffers hold one byte per pixel, so a row is Width bytes;
		// GetLoader then routes rows through a PngPartialDataLoader.
		if (state.BitDepth < 8)
		{
			this.sampleLength = 1;
			this.rowByteCount = this.bounds.Width;
		}
	}

	public void SetRawData(ReadOnlyPixelList pixels)
	{
		// Only a pixel list covering exactly the loader's bounds, for an image with Interlace 1,
		// is accepted.
		if (pixels.GetBounds() != this.bounds)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312969813), StringDecoder.DecodeString(312969832));
		}
		if (this.imageState.Interlace != 1)
		{
			throw new InvalidOperationException(StringDecoder.DecodeString(312969739));
		}
		this.rawData = pixels;
		this.EncodeInterlaced();
	}

	public void Process(Rectangle rectangle, byte[] array, Point point, Point point2)
	{
		PngImageState state = this.imageState;
		int num = this.sampleLength;
		bool flag = state.Interlace == 1;
		int num2 = this.rowByteCount;
		if (rectangle.Width == this.bounds.Width && rectangle.Height == this.bounds.Height)
		{
			if (flag)
			{
				for (int i = 0; i < 7; i++)
				{
					this.EncodePass(i, num, this.bounds.Width, this.bounds.Height, num2, array);
				}
				return;
			}
			this.WriteRows(rectangle, array);
			return;
		}
		else
		{
			// A piece narrower than the image but one row high is a row fragment; a full-width
			// piece of any height is written as rows directly.
			if (!flag && (rectangle.Width == (long)((ulong)state.Width) || rectangle.Height == 1))
			{
				if (rectangle.Width != (long)((ulong)state.Width))
				{
					this.AppendPartialRow(rectangle, array);
					return;
				}
				this.WriteRows(rectangle, array);
				return;
			}
			else
			{
				this.EncodeRectangle(rectangle, num, array);
			}
			return;
		}
	}

	public void Process(Rectangle rectangle, byte[] array, Point point, Point point2, LoadOptions loadOptions)
	{
		this.Process(rectangle, array, point, point2);
	}

	public void Finish()
	{
		this.writer.Finish();
	}

	/// <summary>
	/// Snapshots the position and the writer's own state; RestoreState ignores any object that is
	/// not such a snapshot.
	/// </summary>
	public object CreateState()
	{
		PartialRawLoader.LoadState loadState = new PartialRawLoader.LoadState();
		loadState.SetPosition(this.position);
		loadState.SetState(this.writer.CreateState());
		return loadState;
	}

	public void RestoreState(object state)
	{
		PartialRawLoader.LoadState loadState = state as PartialRawLoader.LoadState;
		if (loadState != null)
		{
			this.position = loadState.GetPosition();
			this.writer.RestoreState(loadState.GetState());
		}
	}

	protected override void ReleaseManagedResources()
	{
		IDisposable disposable = this.rawData as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		this.writer.Dispose();
		base.ReleaseManagedResources();
	}

	private void EncodeInterlaced()
	{
		for (int i = 0; i < 7; i++)
		{
			this.EncodeInterlaced(i);
		}
	}

	/// <summary>
	/// Copies one interlace pass out of rawData row by row. The SubbandMath results act as pass
	/// width in pixels (num5), row step (num6), column step (num7), first row (num8) and first
	/// column (num9). With sampleLength 3, first column 0 and column step 8, bytes 0–2, 24–26,
	/// 48–50 of each chosen source row are packed into passBuffer. Packed rows are written at
	/// successive Y values of the pass, from 0.
	/// </summary>
	private void EncodeInterlaced(int pass)
	{
		IInterruptMonitor interruptMonitor = InterruptMonitor.ThreadLocalInstance;
		int num = this.sampleLength;
		int num2 = (int)this.imageState.Width;
		int num3 = (int)this.imageState.Height;
		int num4 = this.rowByteCount;
		int num5 = SubbandMath.ComputeQuantOffset(num2, pass);
		SubbandMath.ComputeRoundedOffset(num3, pass);
		int num6 = SubbandMath.ComputeDivisor(pass);
		int num7 = SubbandMath.ComputePowerOfTwo(pass);
		int num8 = SubbandMath.ComputeInvertedBitMask(pass);
		int num9 = SubbandMath.ComputeBitMask(pass);
		int num10 = num * num7;
		int num11 = num * num9;
		// Passing true makes the scanline loader check interlace support before any pass row is
		// written.
		this.GetLoader(true);
		byte[] array = PartialRawLoader.EnsureBuffer(num5 * num, ref this.passBuffer);
		Rectangle rectangle = new Rectangle(0, 0, num5, 1);
		IList<byte> data = this.rawData;
		int i = num8;
		while (i < num3)
		{
			// Checked once per source row, so a long pass can be interrupted between rows.
			InterruptHelper.ThrowIfInterrupted(interruptMonitor, StringDecoder.DecodeString(312610945));
			int num12 = num11;
			int num13 = 0;
			long num14 = (long)i * (long)num4;
			int num15 = (int)num14;
			ReadOnlyPixelList pixelList = data as ReadOnlyPixelList;
			if (pixelList != null)
			{
				int j = num9;
				while (j < num2)
				{
					pixelList.ReadPixels(num15 + num12, array, num13, num);
					num12 += num10;
					num13 += num;
					j += num7;
				}
			}
			else
			{
				for (int j = num9; j < num2; j += num7)
				{
					ArrayUtils.CopyElements<byte>(data, num14 + (long)num12, array, (long)num13, (long)num);
					num12 += num10;
					num13 += num;
				}
			}
			this.WriteRows(rectangle, array);
			rectangle.Y++;
			i += num6;
		}
	}

	private void WriteRows(Rectangle rectangle, byte[] array)
	{
		this.GetLoader(false).Process(rectangle, array, rectangle.Location, rectangle.GetEndPoint());
	}

	/// <summary>
	/// Gathers contiguous fragments of one row in rowBuffer, pendingRow.Width counting the pixels
	/// gathered, and writes the row once rowByteCount bytes are in. With rowByteCount 30,
	/// sampleLength 3 and 6 pixels pending, a 5-pixel fragment adds min(12, 15) = 12 bytes, the row
	/// is written, and pendingRow moves to the next Y with width 0.
	/// </summary>
	private void AppendPartialRow(Rectangle rectangle, byte[] array)
	{
		if (rectangle.Height != 1)
		{
			throw new InvalidOperationException(StringDecoder.DecodeString(312969766));
		}
		if (!this.bounds.IntersectsWith(rectangle))
		{
			return;
		}
		Rectangle rectangle2 = this.pendingRow;
		if (rectangle2.IsEmpty)
		{
			if (rectangle.IsEmpty)
			{
				throw new ArgumentNullException(StringDecoder.DecodeString(312969777));
			}
			rectangle2.Location = rectangle.Location;
			rectangle2.Height = 1;
		}
		if (rectangle2.Right + 1 == rectangle.X && rectangle2.Y == rectangle.Y)
		{
			int num = this.rowByteCount;
			byte[] array2 = PartialRawLoader.EnsureBuffer(num, ref this.rowBuffer);
			int num2 = rectangle2.Width * this.sampleLength;
			if (num2 < num)
			{
				int num3 = Math.Min(num - num2, rectangle.Width * this.sampleLength);
				Array.Copy(array, 0, array2, num2, num3);
				num2 += num3;
			}
			rectangle2.Width = num2 / this.sampleLength;
			if (num2 == num)
			{
				this.WriteRows(rectangle2, array2);
				rectangle2.Y += 1;
				rectangle2.Width = 0;
			}
			this.pendingRow = rectangle2;
			return;
		}
		// A fragment that does not continue the pending row flushes the gathered part through
		// EncodeRectangle and is then encoded on its own.
		if (rectangle2.Width > 0)
		{
			this.EncodeRectangle(rectangle2, this.sampleLength, this.rowBuffer);
			rectangle2.Width = 0;
			this.pendingRow = rectangle2;
		}
		this.EncodeRectangle(rectangle, this.sampleLength, array);
	}

	private IPartialRawDataLoader GetLoader(bool flag)
	{
		PngImageState state = this.imageState;
		PngScanlineLoader loader = this.scanlineLoader;
		if (loader == null)
		{
			loader = new PngScanlineLoader(this.writer, state);
			this.scanlineLoader = loader;
		}
		if (flag)
		{
			loader.CheckInterlaceSupport();
		}
		if (state.BitDepth < 8)
		{
			return this.partialLoader = ((this.partialLoader != null) ? this.partialLoader : new PngPartialDataLoader(state, loader));
		}
		return loader;
	}

	/// <summary>
	/// Reuses the cached array only when its length matches exactly; otherwise a new zeroed array
	/// replaces it in the field.
	/// </summary>
	private static byte[] EnsureBuffer(int num, ref byte[] array)
	{
		byte[] array2 = array;
		if (array2 != null && array2.Length == num)
		{
			return array2;
		}
		array2 = new byte[num];
		array = array2;
		return array2;
	}

	private readonly bool reserved;

	private readonly PngImageState imageState;

	private readonly ZlibStreamWriter writer;

	private readonly BufferPool2 bufferPool;

	private IList<byte> rawData;

	private Rectangle bounds;

	private long position;

	private byte[] rowBuffer;

	/// <summary>
	/// Row being assembled from fragments; Width is in pixels and may be zero while its location is
	/// kept.
	/// </summary>
	private Rectangle pendingRow;

	private byte[] passBuffer;

	private PngScanlineLoader scanlineLoader;

	private PngPartialDataLoader partialLoader;

	private readonly int sampleLength;

	private readonly int rowByteCount;

	/// <summary>
	/// Pairs the stream position with the writer's opaque state for CreateState and RestoreState.
	/// </summary>
	private sealed class LoadState
	{
		public long GetPosition()
		{
			return this.position;
		}

		public void SetPosition(long num)
		{
			this.position = num;
		}

		public object GetState()
		{
			return this.state;
		}

		public void SetState(object obj)
		{
			this.state = obj;
		}

		private long position;

		private object state;
	}
}
