/*
 * Writes audio samples to a stream as WAV through NAudio's WaveFileWriter, which is created once
 * in the constructor from the holder's format. Samples pass straight through, and disposal
 * disposes that writer.
 */
using System.IO;

using NAudio.Wave;

internal sealed class WaveStreamWriter : 
    IBufferWriter2,
    System.IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Stream underlying;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly AudioSourceHolder audioSettings;

    public WaveStreamWriter(Stream metadata, AudioSourceHolder settings)
    {
        // Source is read only for its effect, so a null settings object fails here before any
        // writer is created.
        _ = settings.Source;

        this.audioSettings = settings;
        this.underlying = new WaveFileWriter(metadata, settings.Format as WaveFormat);
    }

    public Stream GetWriter()
    {
        return this.underlying;
    }

    public AudioSourceHolder GetSource()
    {
        return this.audioSettings;
    }

    public void WriteSamples(byte[] buffer, int offset, int count)
    {
        this.underlying.Write(buffer, offset, count);
    }

    protected void ReleaseResources(bool disposing)
    {
        // The disposing flag is not consulted; the writer is disposed on every call.
        this.underlying.Dispose();
    }

    public void Dispose()
    {
        this.ReleaseResources(true);
        System.GC.SuppressFinalize(this);
    }
}
