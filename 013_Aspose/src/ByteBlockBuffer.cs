/// <summary>A class providing byte paired row data shrinking.</summary>
internal class ByteBlockBuffer : BlockBuffer<byte[]>, IBufferEncoder
{
    /// <summary>
    /// Holds either the caller's encoder or a CachedByteBlock wrapping it, as InitializeOutput
    /// chooses. WriteBuffer sends finished rectangles here.
    /// </summary>
    private IBufferEncoder outputDataStream;
    private readonly ComponentList outputParameters;

    /// <summary>Initilalizing class.</summary>
    public ByteBlockBuffer(RasterImageBase input, ComponentList output, BlockRegion bound, IBufferEncoder outputDataStream, bool inputPreadLut = false,
        int bitsPerChannelMode = 0)
        : base(input, bound, null, inputPreadLut, bitsPerChannelMode)
    {
        // The output target is chosen before any data can be written.
        InitializeOutput(input, bound, outputDataStream, output);

        outputParameters = output;
    }

    /// <summary>Seeks buffer for write.</summary>
    public void Encode(BlockRegion bound, byte[] values, ColorBuffer bitsPerChannel, ColorBuffer combinedbitsPerChannel)
    {
        WriteRepeated(bound, values);
    }

    /// <overload>Seeks buffer for write.</overload>
    public void Encode(BlockRegion bound, byte[] values, ColorBuffer bitsPerChannel,
        ColorBuffer combinedbitsPerChannel, ConfigBase lead)
    {
        Encode(bound, values, bitsPerChannel, combinedbitsPerChannel);
    }

    /// <summary>releases any previously received byte[] rectangles and frees all used resourses.</summary>
    protected override void ReleaseResources()
    {
        // Process runs while outputDataStream is still set. In the opposite order, any write it
        // made through WriteBuffer would reach a disposed or null stream.
        Process();

        // Only a CachedByteBlock is disposed, which is the type InitializeOutput creates. Any
        // other encoder is left to its owner.
        if (this.outputDataStream is CachedByteBlock)
        {
            ((CachedByteBlock)this.outputDataStream).Dispose();
            this.outputDataStream = null;
        }

        base.ReleaseResources();
    }

    /// <summary>Gets data block from input and copies it to output.</summary>
    protected override void CopyBlock(BlockRegion input, byte[] inputData, BlockRegion output, byte[] outputData)
    {
        // Blocks must arrive in order. The block's top row has to equal GetOffset, or a codec
        // exception is thrown.
        if (GetOffset() != input.GetTop())
        {
            throw new CodecException2(StringTable.d(2013409661));
        }

        var region = bpp;
        long pixelSize = this.outputParameters.d().gardanix();
        // The destination stride comes from bpp's width and the source stride from the input
        // block's width. Both pass through wM.d and are scaled by 8, so the two strides differ
        // when the widths differ.
        long bytesPerRow = wM.d(region.c() * pixelSize) * 8L;
        var outputStream = new wM(inputData);
        long rowSpan = wM.d(input.c() * pixelSize) * 8L;
        // Only the overlap of the input and output rectangles is copied.
        BlockRegion inflatedBounds = BlockRegion.Intersect(input, output);

        for (var row = inflatedBounds.GetTop(); row < inflatedBounds.m(); row++)
        {
            // Both positions are relative to each rectangle's own top-left corner. For example,
            // take input top 10 left 0, output top 8 left 4, and an overlap left of 4. Row 12 then
            // reads at 2*rowSpan + 4*pixelSize and writes at 4*bytesPerRow + 0.
            long position = (row - input.GetTop()) * rowSpan
                            + (inflatedBounds.GetLeft() - input.GetLeft())
                            * pixelSize;

            outputStream.Position = position;

            long destinationPosition = (row - output.GetTop()) * bytesPerRow
                                      + (inflatedBounds.GetLeft() - output.GetLeft())
                                      * pixelSize;

            // Each row copies the overlap width times pixelSize bytes, from the stream position to
            // destinationPosition.
            outputStream.mItWzDMnXYNIguNeCY(outputData, destinationPosition, inflatedBounds.c() * pixelSize);
        }
    }

    /// <summary> Builds byte[] frame for the rectangle received.</summary>
    protected override void WriteBuffer(BlockRegion bnd, byte[] data) => outputDataStream.Encode(bnd, data, bnd.GetLocation(), bnd.GetBottomRight());

    protected override byte[] AllocateBuffer(BlockRegion bnd)
    {
        // The buffer holds one destination stride per row of the requested bound, using the same
        // stride expression as CopyBlock without the factor of 8.
        return new byte[wM.d(bpp.c() * this.outputParameters.d().gardanix()) * bnd.t()];
    }

    private void InitializeOutput(RasterImageBase image, BlockRegion bound, IBufferEncoder outputDataStream, ComponentList outParameters)
    {
        // When the predicate holds, the caller's encoder is wrapped in a CachedByteBlock.
        // Otherwise it is used directly.
        if (FalsePredicates.IsNever(image))
        {
            this.outputDataStream = new CachedByteBlock(image, bound, outputDataStream, outParameters);
        }
        else
        {
            this.outputDataStream = outputDataStream;
        }
    }
}
