/*
 * Applies PNG-style row filters before handing rows to another processor: each row becomes a
 * buffer one byte longer than the row, whose first byte names the filter, and is sent to the
 * compressor as its own region. The last row is kept in lastTile, so the next Process call filters
 * its first row against it until ResetPreviousRow clears it. Init rechecks the row length from the
 * settings on every call.
 */
using System;

internal sealed partial class PngFilterEncoder : IProcessor
{
	private readonly IProcessor compressor;
	private readonly int pixelSize;
	private readonly FilterType predictor;
	private int bytesPerTile;
	private readonly BufferPool<byte> byteArrayCache;
	private readonly Archive state;

	private byte[] lastTileCache;
	/// <summary>
	/// Previous row that FilterUp subtracts; it points either into the caller's data or into
	/// lastTileCache, and its Array is null until a first row is stored.
	/// </summary>
	private ArraySegment<byte> lastTile;

	/// <summary>
	/// Initializes the specified settings.
	/// </summary>
	/// <param name="compressor">The compressor.</param>
	/// <param name="settings">The settings.</param>
	public PngFilterEncoder(IProcessor compressor, Archive settings)
	{
		this.compressor = compressor;
		this.pixelSize = settings.kyj();
		this.bytesPerTile = settings.d((int)settings.kyg());
		this.byteArrayCache = new BufferPool<byte>(int.MaxValue, 6);
		this.state = settings;
		this.predictor = settings.kxy();
	}


	private void Init(int bytesPerTile)
	{
		// Throws only when kyd() is 0 and the new row length differs from kyg(); otherwise the
		// length is passed through state.d and kept.
		if (!(this.state.kyd() == 0 && (long)state.kyg() != bytesPerTile))
		{
			this.bytesPerTile = this.state.d(bytesPerTile);
			return;
		}

		throw new InvalidOperationException(ResourceStrings.GetString(-1405872779));
	}


	private byte[] CreateBlock()
	{
		byte[] lastBlock = this.lastTileCache;
		byte[] bytes;
		// Reuse overwrites the single cached block; both callers fill it only after the row it
		// held has already been used for filtering.
		if (lastBlock != null && lastBlock.Length == bytesPerTile)
		{
			bytes = lastBlock;
		}
		else
		{

			byteArrayCache.m();
			bytes = this.lastTileCache = new byte[bytesPerTile];
		}

		return bytes;
	}

	/// <summary>
	/// Clears the previous row.
	/// </summary>
	/// <exception cref="System.InvalidOperationException"></exception>
	public void ResetPreviousRow()
	{
		// Allowed only when kyd() is 1; with lastTile cleared, the next Process sends its first
		// row with filter type 0.
		if (this.state.kyd() != 1)
			throw new InvalidOperationException(ResourceStrings.GetString(-1405872441));
		this.lastTile = default(ArraySegment<byte>);
	}

	public void Process(ImageRegion region, byte[] data, Extent extent, Extent totalExtent)
	{
		this.Init(region.c());

		int tileNumber = 0;
		int bytesToCompress = this.bytesPerTile;

		//first tile
		{
			// If an earlier call left a previous row of the right length, row 0 is filtered like
			// any other row; otherwise row 0 is sent with type 0 and becomes the previous row.
			byte[] tileData = this.lastTile.Array;
			if (tileData == null || tileData.Length != bytesToCompress)
			{
				tileData = this.CreateBlock();
				this.lastTile = new ArraySegment<byte>(tileData);
				Array.Copy(data, 0, tileData, 0, bytesToCompress);

				byte[] temp = this.FilterNone(data, tileNumber);
				this.compressor.Process(new ImageRegion(0, tileNumber, bytesToCompress, 1), temp, extent, totalExtent);
				this.byteArrayCache.n(temp);
				tileNumber++;
			}
		}

		//rest
		ICancelCheck cancelCheck = CancelProvider.d();
		for (; tileNumber < region.t(); tileNumber++)
		{
			ThrowHelper.ThrowIfDisposed(cancelCheck, ResourceStrings.GetString(-1405730447));
			byte[] filteredData = this.TransformData(data, tileNumber);
			this.compressor.Process(new ImageRegion(0, tileNumber, bytesToCompress, 1), filteredData, extent, totalExtent);
			// The last row is copied into an owned block so lastTile still holds it after data
			// changes; earlier rows are only referenced because the next iteration uses them at
			// once. The copy follows TransformData, so overwriting lastTileCache cannot disturb
			// the filtering.
			if (tileNumber == region.t() - 1)
			{
				byte[] temp = this.CreateBlock();
				Array.Copy(data, tileNumber * bytesToCompress, temp, 0, bytesToCompress);
				this.lastTile = new ArraySegment<byte>(temp);
			}
			else
			{
				this.lastTile = new ArraySegment<byte>(data, tileNumber * bytesToCompress, bytesToCompress);
			}

			this.byteArrayCache.n(filteredData);
		}
	}

	public void Process(ImageRegion region, byte[] data, Extent extent, Extent totalExtent, DecodeOptions options)
	{
		Process(region, data, extent, totalExtent);
	}

	private byte[] TransformData(byte[] source, int nSegment)
	{
		switch (this.predictor)
		{
			
			case FilterType.NoPrediction:
				return this.FilterNone(source, nSegment);
			case FilterType.PredictSub:
				return this.B(source, nSegment);
			case FilterType.PredictOptimSub:
				return this.FilterUp(source, nSegment);
			case FilterType.PredictPaeth:
				return this.c(source, nSegment);
			case FilterType.PredictSubPaeth:
				return this.n(source, nSegment);
			case FilterType.PredictOptimized:
				return this.PickMininumWeight(source, nSegment);
			default:
				throw new ArgumentException(ResourceStrings.GetString(-1405872385));
		}
	}

	/// <summary>
	/// Builds the five candidates in turn and keeps the one with the smallest byte sum; ties keep
	/// the earlier candidate, so FilterNone wins on equal sums. Each losing buffer is passed back
	/// to byteArrayCache.
	/// </summary>
	private byte[] PickMininumWeight(byte[] source, int nSegment)	
	{
		var min = default(FilterCandidate);
		var best = default(FilterCandidate);

		min.Set(this.FilterNone(source, nSegment));

		best.Set(this.B(source, nSegment));
		min.KeepMinimum(ref best);
		byteArrayCache.n(best.bytes);

		best.Set(this.FilterUp(source, nSegment));
		min.KeepMinimum(ref best);
		byteArrayCache.n(best.bytes);

		best.Set(this.c(source, nSegment));
		min.KeepMinimum(ref best);
		byteArrayCache.n(best.bytes);

		best.Set(this.n(source, nSegment));
		min.KeepMinimum(ref best);
		byteArrayCache.n(best.bytes);

		return min.bytes;
	}

	private byte[] FilterNone(byte[] source, int nSegment)
	{
		int n = this.bytesPerTile;
		// Byte 0 holds the filter type, so the row is copied from index 1.
		byte[] dat = this.byteArrayCache.c(n + 1);
		Array.Copy(source, n * nSegment, dat, 1, n);
		dat[0] = 0;
		return dat;
	}

	private byte[] FilterUp(byte[] source, int nSegment)
	{
		int n = this.bytesPerTile;
		byte[] dat = this.byteArrayCache.c(n + 1);
		dat[0] = 2;
		int s = nSegment * n;
		int offset = this.lastTile.Offset;
		byte[] array = this.lastTile.Array;
		// Each byte minus the byte above, wrapping modulo 256: 10 below 250 gives 16.
		for (int i = 0; i < n; i++)
			dat[i + 1] = (byte)(source[i + s] - array[i + offset]);
		return dat;
	}

	private struct FilterCandidate
	{
		internal byte[] bytes;
		internal int sum;

		internal void Set(byte[] data)
		{
			this.bytes = data;
			this.sum = ComputeSum(data);
		}

		/// <summary>
		/// On a smaller sum the buffers swap, leaving the loser in data.bytes for the caller to
		/// release; data.sum is not updated.
		/// </summary>
		internal void KeepMinimum(ref FilterCandidate data)
		{
			if (this.sum > data.sum)
			{
				var b = bytes;
				this.bytes = data.bytes;
				this.sum = data.sum;
				data.bytes = b;
			}
		}

		/// <summary>
		/// Adds unsigned bytes from index 1, skipping the type byte: {2, 1, 255} sums to 256 and
		/// {0, 3, 4} to 7, so the second is kept.
		/// </summary>
		private static int ComputeSum(byte[] data)
		{
			int sum = 0;
			for(int i = 1; i < data.Length; i++)
				sum += data[i];
			return sum;
		}
	}
}
