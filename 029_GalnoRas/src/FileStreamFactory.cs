/*
 * Adapts a pair of delegates to IFileStreamFactory. Creation and release each forward to the
 * matching delegate, so the caller decides how streams are opened and disposed.
 */
using System.IO;
using GalnoRas.Viewer.Interfaces;

internal sealed class FileStreamFactory : IFileStreamFactory
{
    private readonly CreateFileStream _createFunc;
    private readonly ReleaseFileStream _releaseFunc;

    public FileStreamFactory(CreateFileStream createFunc, ReleaseFileStream releaseFunc)
    {
        _createFunc = createFunc;
        _releaseFunc = releaseFunc;
    }

    public Stream CreateFileStream()
    {
        return _createFunc();
    }

    public void ReleaseFileStream(Stream stream)
    {
        _releaseFunc(stream);
    }
}
