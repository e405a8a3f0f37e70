internal sealed partial class FinalizeHandler
{
    private Buffer2 mBuffer;
    private bool mIsEmpty;
    private State mState;
    private int mPosition;
    private int mLength;
    private int mOffset;
    private ChunkBuffer<ShortTable>[] mActiveBuffers;
    private int[] mOffsets;
    private int mIndex;
    /// <summary>
    /// Both arrays have ten slots. The loaded path fills one buffer per source channel, and the
    /// blank path fills all ten tables.
    /// </summary>
    private ShortTable[] mTables = new ShortTable[10];
    private ChunkBuffer<ShortTable>[] mBuffers = new ChunkBuffer<ShortTable>[10];

    /// <summary>
    /// Prepares the buffers for the given source.
    /// </summary>
    /// <param name="buffer">The source buffer.</param>
    /// <param name="isLoaded">Whether the channels of the source are used.</param>
    public FinalizeHandler(Buffer2 buffer, bool isLoaded)
    {
        mBuffer = buffer;

        if (isLoaded)
        {
            for (int i = 0; i < buffer.ChannelCount; i++)
            {
                // Each channel gets a buffer built from two ranges, a lower start and length and
                // an upper start and length. The buffer is then attached to the source buffer.
                mBuffers[i] = BufferFactory.Create(
                    ArrayFactory.Create(buffer.GetChannels()[i].GetLowerStart(), buffer.GetChannels()[i].GetLowerLength()),
                    ArrayFactory.Create(buffer.GetChannels()[i].UpperStart, buffer.GetChannels()[i].GetUpperLength()));
                mBuffers[i].Attach(buffer);
            }

            // In the loaded state the handler is not empty, and the active buffers are the
            // per-channel buffers just built.
            mIsEmpty = false;
            mState = State.Loaded;
            mActiveBuffers = mBuffers;
            return;
        }

        // In the blank state every table slot holds a fresh ShortTable, the handler is marked
        // empty, and there are no active buffers.
        for (int i = 0; i < 10; ++i)
            mTables[i] = new ShortTable();

        mIsEmpty = true;
        mState = State.Blank;
        mActiveBuffers = null;
    }
}
