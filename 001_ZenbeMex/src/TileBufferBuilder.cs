internal sealed partial class TileBufferBuilder
{
    private TileBufferBuilder.RowProcessor _processor;
    private ChunkSettings _settings;
    private bool _bufferFull;
    private int _rowGroupCounter;
    private int _pointerSetIndex;
    private int _contextState;
    private int _rowGroupsAvailable;
    private int _rowCounter;
    /// <summary>
    /// Ten slots, one per component index, each holding that component's sample rows.
    /// </summary>
    private byte[][][] _buffers = new byte[10][][];
    private int[][][] _wrappedPointers = new int[][][] { new int[10][], new int[10][] };
    private int[] _pointerOffsets = new int[10];

    public TileBufferBuilder(ChunkSettings settings)
    {
        _settings = settings;
        int rowGroupCount = settings.MinScaledSize;
        // Context rows need a MinScaledSize of at least 2, and they add two row groups to the
        // MinScaledSize groups allocated otherwise.
        if (settings.Upsampler.NeedsContextRows())
        {
            if (settings.MinScaledSize < 2)
            {
                settings.RaiseError(ErrorCode4.BadContextRows);
            }
            AllocateWrappedPointers();
            rowGroupCount = settings.MinScaledSize + 2;
        }
        for (int i = 0; i < settings.ComponentCount; i++)
        {
            // Rows per group use integer division. Sampling 2, scaled size 8 and MinScaledSize 8
            // give 2 rows per group, so with context rows (10 groups) the component gets 20 rows.
            int rowGroup = settings.GetComponents()[i].GetVerticalSampling() * settings.GetComponents()[i].VerticalScaledSize / settings.MinScaledSize;
            _buffers[i] = ContextBase5.AllocateSampleArray(
                settings.GetComponents()[i].GetWidthInBlocks() * settings.GetComponents()[i].HorizontalScaledSize,
                rowGroup * rowGroupCount);
        }
    }
}
