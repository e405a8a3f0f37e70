internal sealed partial class RunLayoutEngine
{
    /// <summary>
    /// In precomputed mode it builds one jagged buffer per settings entry and makes those the
    /// active buffers. In dynamic mode it creates ten empty ShortBuffers and leaves activeBuffers
    /// null.
    /// </summary>
    public RunLayoutEngine(ChunkSettings settings, bool precomputed)
    {
        this.settings = settings;
        if (precomputed)
        {
            // settings.Count must not exceed 10, the fixed length of jaggedBuffers. Each buffer
            // joins the entry's start codes with its start values and its end codes with its end
            // values, and settings is set as its observer.
            for (int i = 0; i < settings.Count; i++)
            {
                jaggedBuffers[i] = ContextBase5.CreateBuffer(ArrayHelper2.Combine(settings.GetEntries()[i].GetStartCodes(), settings.GetEntries()[i].GetStartValues()), ArrayHelper2.Combine(settings.GetEntries()[i].EndCodes, settings.GetEntries()[i].GetEndValues()));
                jaggedBuffers[i].SetObserver(settings);
            }
            isDynamic = false;
            state = RunLayoutEngine.LayoutState.Precomputed;
            activeBuffers = jaggedBuffers;
            // The early return leaves all ten slots of buffers null in precomputed mode.
            return;
        }
        for (int j = 0; j < 10; j++)
        {
            buffers[j] = new ShortBuffer();
        }
        isDynamic = true;
        state = RunLayoutEngine.LayoutState.Dynamic;
        activeBuffers = null;
    }
    private ChunkSettings settings;
    private bool isDynamic;
    private RunLayoutEngine.LayoutState state;
    private int position;
    private int start;
    private int end;
    private ShortBuffer[] buffers = new ShortBuffer[10];
    private JaggedBuffer<ShortBuffer>[] jaggedBuffers = new JaggedBuffer<ShortBuffer>[10];
    private JaggedBuffer<ShortBuffer>[] activeBuffers;
    private int[] offsets;
    private int count;
}
