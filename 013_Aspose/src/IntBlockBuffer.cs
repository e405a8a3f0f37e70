/// <summary>A class providig array resterizing via LUT</summary>
internal class IntBlockBuffer : BlockBuffer<int[]>, IIndexWriter, ILongTransform
{
	private IIndexWriter outputDataStream;

	/// <summary>Initializing class.</summary>
	/// <param name="image">Image data.</param> <param name="bound">Bound in pixels.</param> <param name="outputDataStream">Output colors stream.</param> <param name="imageResource">Image resourse.</param>
	/// <param name="inputPreadLut">Prread LUT flag. If true means output stream owned by this</param> <param name="bitsPerChannelMode">Bits per channel mode requested</param>
	public IntBlockBuffer(RasterImageBase image, BlockRegion bound, IIndexWriter outputDataStream, ImageBase imageResource, bool inputPreadLut = false, int bitsPerChannelMode = 0)
        : base(image, bound, imageResource, inputPreadLut, bitsPerChannelMode)
	{
		// Picks the output stream here so that ReleaseResources knows whether it owns a wrapper it
		// must dispose.
		InitializeOutput(image, bound, outputDataStream, imageResource);
	}

	/// <summary>Writes the values of the given bound.</summary>
	public void WriteIndices(BlockRegion bound, int[] values, ColorBuffer bitsPerChannel, ColorBuffer combinedbitsPerChannel)
	{
		WriteRepeated(bound, values);
	}

	/// <summary>Returns length in bytes of stream.</summary>
	public long Transform(long dataLenght)
	{
		// Only outputs implementing ILongTransform can report a length; any other output yields
		// zero.
		var seek = this.outputDataStream as ILongTransform;

		if (seek == null)
		{
			return 0L;
		}

		return seek.Transform(dataLenght);
	}

	/// <summary>Releases any previously received DataType[] rectangle and frees all used resourses.</summary>
	protected override void ReleaseResources()
	{
		// Pending buffered data is flushed before the owned output is disposed, otherwise the last
		// block would be lost.
		Process();

		// Only a dU wrapper created by InitializeOutput is disposed here; a caller-supplied stream
		// stays open and belongs to the caller.
		if (this.outputDataStream is dU)
		{
			((dU) this.outputDataStream).Dispose();
			this.outputDataStream = null;
		}

		base.ReleaseResources();
	}

	/// <summary>Initalizer. Selects the output data stream.</summary>
	/// <param name="image">Image data.</param> <param name="bound">Bound.</param> <param name="outputDataStream">Output data stream.</param> <param name="imageResource">Image resourse.</param>
	private void InitializeOutput(RasterImageBase image, BlockRegion bound, IIndexWriter outputDataStream, ImageBase imageResource)
	{
		// When the predicate holds, the caller's stream is wrapped in a dU that converts data
		// before passing it on; otherwise data goes to the caller's stream directly.
		if (FalsePredicates.IsNever(image))
		{
			this.outputDataStream = new dU(image, bound, outputDataStream, imageResource);
		}
		else
		{
			this.outputDataStream = outputDataStream;
		}
	}

	/// <summary> Writes given part of data into stream.</summary>
	protected override void WriteBuffer(BlockRegion bnd, int[] data)
	{
		this.outputDataStream.WriteIndices(bnd, data, bnd.GetLocation(), bnd.GetBottomRight());
	}

    /// <summary>
    /// One int per pixel, so a region of width 4 and height 3 gets a 12-element buffer.
    /// </summary>
    protected override int[] AllocateBuffer(BlockRegion bnd)
	{
		return new int[bnd.c() * bnd.t()];
	}
}
