using System.IO;

namespace GalnoRas.Viewer.Interfaces
{
    /// <summary>
    /// Creates the stream an output file is written to, and takes it back when the file is done.
    /// </summary>
    public interface IFileStreamFactory
    {
        Stream CreateFileStream();

        void ReleaseFileStream(Stream fileStream);
    }
}
