using System.Collections.Generic;
using System.IO;

internal sealed class MemoryPageStore : IStreamProvider2
{
    /// <summary>
    /// Pages are keyed by page number; storing the same page again replaces its bytes.
    /// </summary>
    private readonly Dictionary<int, byte[]> pages = new Dictionary<int, byte[]>();
    /// <summary>
    /// A value of -1 means no write is in progress; only one page can be written at a time.
    /// </summary>
    private int currentPage = -1;

    public System.IO.Stream OpenStream(int pageNumber)
    {
        // A page that was never stored throws KeyNotFoundException.
        return new System.IO.MemoryStream(this.pages[pageNumber]);
    }

    public System.IO.Stream CreateStream(int pageNumber)
    {
        if (this.currentPage >= 0)
        {
            throw new System.InvalidOperationException("Writing is already started.");
        }

        this.currentPage = pageNumber;
        return new System.IO.MemoryStream();
    }

    public void SetStream(System.IO.Stream stream)
    {
        if (this.currentPage < 0)
        {
            throw new System.InvalidOperationException("Writing is not started.");
        }

        // Only a MemoryStream is accepted; ToArray copies all contents regardless of position.
        byte[] resource = ((System.IO.MemoryStream)stream).ToArray();
        pages[this.currentPage] = resource;
        this.currentPage = -1;
    }

    public void OpenNamedStream(string path, int index)
    {
        if (!System.IO.Directory.Exists(path))
        {
            // The target folder is created on demand.
            System.IO.Directory.CreateDirectory(path);
        }

        // The page must already be stored, or the lookup throws.
        byte[] resource = pages[index];
        System.IO.File.WriteAllBytes(DiskFileStore.GetFilePath(path, index), resource);
    }
}
