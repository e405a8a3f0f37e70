/*
 * Disposable writer that writes to a Stream and has an explicit Close.
 */
using System;
using System.IO;

internal interface WriterBase : IDisposable
{
    [Toggle(true)]
    void WriteTo(Stream stream);

    void Close();
}
