/*
 * Wraps another stream factory and reports the byte length of each stream as it is released.
 * Creation passes straight through to the wrapped factory, and the callback given to the
 * ProgressReporter base receives the sizes.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Interfaces;

internal sealed class CountingFileStreamFactory : ProgressReporter, IFileStreamFactory
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IFileStreamFactory innerFactory;

    public CountingFileStreamFactory(IFileStreamFactory factory, Action<long> onBytesWritten) : base(onBytesWritten)
    {
        innerFactory = factory;
    }

    public Stream CreateFileStream()
    {
        return innerFactory.CreateFileStream();
    }

    public void ReleaseFileStream(Stream stream)
    {
        // The length is read before the inner release, because that release may close the stream,
        // and Length cannot be read from a closed stream.
        Report(stream.Length);
        innerFactory.ReleaseFileStream(stream);
    }
}
