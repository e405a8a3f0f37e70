using System.IO;

internal sealed class BufferedFlushHandler : CodecBase3
{
    private readonly CodecBase3 next;

    internal BufferedFlushHandler(RenderJob job, CodecBase3 next) : base(job)
    {
        this.next = next;
    }

    internal override bool TryRead()
    {
        return false;
    }

    /// <summary>
    /// An empty writer or a successful section write hands control to the next codec; any other
    /// case switches to a failure response.
    /// </summary>
    public override void Serialize(BufferedStream stream)
    {
        if (GetHandle().imageWriter.IsEmpty() || GetHandle().imageWriter.TryWriteSection(-1, stream))
        {
            GetHandle().SetOutput(next);
            return;
        }

        GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
    }
}
