/// <summary>
/// Reader for a chunked stream that collects values from state chunks into an item collection. The
/// constructor registers one state chunk bound to this reader. Reset puts in a new empty collection
/// before the base reset runs, and ApplyChunk adds each state chunk's value to that collection
/// before passing the chunk on.
/// </summary>
internal sealed class ChunkedStreamReader : ChunkedStream
{
    private ItemCollection4 items;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChunkedStreamReader" /> class.
    /// </summary>
    public ChunkedStreamReader(StreamOptions options)
      : base(options, null)
    {
        Chunk2[] chunks = new ChunkedStream[1]
        {
            new StateChunk(options, this, true, true)
        };
        this.d(chunks);
        this.fen = new byte[0][];
        this.fem = new byte[0][];
    }

    public ItemCollection4 GetState()
    {
        return items;
    }

    public void SetState(ItemCollection4 value)
    {
        items = value;
    }

    public override void Reset()
    {
        this.SetState(new ItemCollection4());
        base.Reset();
    }

    public override void ApplyChunk(object c)
    {
        StateChunk stateChunk = c as StateChunk;
        // Other chunk types leave the collection untouched but still reach the base handler.
        if (stateChunk != null)
            this.GetState().Add(stateChunk.d());
        base.ApplyChunk(c);
    }

    protected override void ResetTo(int flags)
    {
        base.ResetTo(flags);
    }
}
