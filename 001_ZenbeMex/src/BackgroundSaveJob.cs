/*
 * Serializes the source's bitmap on a thread-pool task and passes the result to the sink, or
 * finishes at once when there is nothing to save.
 */
using System.Threading.Tasks;

#pragma warning disable CS1591

internal sealed class BackgroundSaveJob : BackgroundJob
{
    private readonly DocumentSource mSource;
    private readonly ResultSink mSink;

    internal BackgroundSaveJob(DocumentSource source, ResultSink sink)
        : base(source, sink)
    {
        mSource = source;
        mSink = sink;
    }

    protected override Task ExecuteAsync()
    {
        // A null source or null bitmap means nothing to serialize.
        if (mSource?.btze() == null)
            return Task.CompletedTask;

        return Task.Run(() => SaveResult());
    }

    private void SaveResult()
    {
        Bitmap bitmap = mSource.btze();
        mSink.cstm(DocumentSerializer.emom(bitmap, false));
    }
}
