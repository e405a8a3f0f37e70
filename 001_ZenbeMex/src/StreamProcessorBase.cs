/*
 * Abstract disposable base whose constructor, Dispose and ProcessStream have empty bodies.
 */
using System;
using System.IO;

internal abstract class StreamProcessorBase : IDisposable
{
    protected StreamProcessorBase()
    {
    }

    public void Dispose()
    {
    }

    internal void ProcessStream(Stream stream, ProcessingOptions options) { }
}
