/// <summary>A class providing expanding the source raster
/// to the output as required.
/// </summary>
internal sealed class RepeatedIntBlockBuffer : IntBlockBuffer
{
    private readonly ColorTransformBase outputDataStream;

    /// <summary>Initializing the class.</summary>
    /// <param name="input">Input.</param>
    /// <param name="bound">Bound.</param>
    /// <param name="outputDataStream">Output data stream.</param>
    /// <param name="imageResource">Image resourse.</param>
    public RepeatedIntBlockBuffer(RasterImageBase input, BlockRegion bound, ColorTransformBase outputDataStream, ImageBase imageResource)
        : base(input, bound, outputDataStream, imageResource, true, 1)
    {
        this.outputDataStream = outputDataStream;
    }

    /// <summary>
    /// Expands the source data to the output size.
    /// </summary>
    /// <param name="bound">Bounds.</param>
    /// <param name="values">The source data.</param>
    protected override void WriteRepeated(BlockRegion bound, int[] values)
    {
        // A write covering exactly the held bounds is repeated as many times as the transform
        // reports; a partial write happens once.
        bool matchesBounds = bound.d(((IStreamHolder)this).Bounds());
        this.outputDataStream.NBiFd(!matchesBounds);

        int rowCount = bpr && matchesBounds ? this.outputDataStream.NBiFd() : 1;

        for (int i = 0; i < rowCount; i++)
        {
            base.WriteRepeated(bound, values);

            // Resets the offset between repeats so each pass refills the buffer from the start;
            // after the last pass the offset is kept.
            if (i < rowCount - 1)
                SetOffset(0);
        }
    }
}
