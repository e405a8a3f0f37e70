/*
 * Disposable wrapper over one ModuleLoader: WriteText loads from a file path, WriteBytes loads
 * from a memory block of the given length, GetBuffers returns the loader's FontFace array, and
 * Dispose releases the loader.
 */
using System;

internal sealed class NativeBuffer : IDisposable
{
    private readonly ModuleLoader loader;

    public NativeBuffer()
    {
        loader = new ModuleLoader();
    }

    public FontFace[] GetBuffers()
    {
        return loader.GetItemArray();
    }

    public void WriteText(string path)
    {
        loader.LoadFile(path);
    }

    public void WriteBytes(IntPtr data, int length)
    {
        loader.LoadFromMemory(data, length);
    }

    public void Dispose()
    {
        loader.Dispose();
    }
}
