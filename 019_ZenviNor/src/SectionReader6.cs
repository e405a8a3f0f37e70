/*
 * Writes each ready row back to its recorded position.
 */
using ZenviNor;

/// <internal/>
internal sealed class SectionReader6 : ChannelDataReader
{
    protected override void OnRowReady(int pageNumber, long lastDataPosition, byte[] lastData, int length)
    {
        // Holding SyncRoot keeps the seek and the write together against other threads.
        lock (dcll().SyncRoot)
        {
            dcll().Seek(lastDataPosition, SeekOrigin.Begin);
            dcll().Write(lastData, 0, length);
        }
    }
}
