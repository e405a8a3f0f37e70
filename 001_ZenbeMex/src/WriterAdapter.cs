/// <summary>
/// Passes chunks written to a sink on to the attached target.
/// </summary>
internal sealed class WriterAdapter : IStreamSink
{
    private piq target;

    public WriterAdapter()
    {
    }

    public void Attach(ICipherParameters parameters)
    {
        // The parameters must be of the target's type; the cast throws otherwise, and writing
        // before attaching fails.
        target = (piq)parameters;
    }

    public int Code()
    {
        return piq.djik;
    }

    public void WriteChunk(ICipherParameters parameters, byte[] data, int offset)
    {
        target.djim((FixedBlock)parameters, data, offset);
    }
}
