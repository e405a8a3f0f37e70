/*
 * Holds the stream passed to its constructor and disposes it in Dispose; a null stream is skipped.
 */
using System;
using System.IO;

internal abstract class StreamHolder : IDisposable {
    private Stream stream;
    internal StreamHolder(Stream d) {
        stream = d;
    }
    internal Stream GetStream() {
        return stream;
    }
    public void Dispose() {
        if (stream != null) {
            stream.Dispose();
        }
    }
}
