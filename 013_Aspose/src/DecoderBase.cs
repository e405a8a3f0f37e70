/*
 * Abstract contract for decoders that load from a stream or a file path, report two item counts
 * and must be disposed.
 */
using System;
using System.IO;

internal abstract class DecoderBase : ShallowCopyable, System.IDisposable
{
    public abstract int CountItems();

    public abstract int MeasureItems();

    public abstract void Dispose();

    public abstract void LoadFrom(System.IO.Stream stream);

    public abstract void LoadFrom(string path);
}
