using System;
using System.IO;
using ProjectFile = PribeVik.Project;
using ViewerFileType = GalnoRas.Viewer.FileType;
using ViewerFileInfo = GalnoRas.Viewer.Results.FileInfo;
/// <summary>
/// Project file info loader
/// </summary>
internal sealed class FileInfoProvider3 : IFileInfoLoader
{
    private readonly ViewerFileType fileType;

    public FileInfoProvider3(ViewerFileType fileType)
    {
        this.fileType = fileType;
    }

    /// <summary>
    /// Get file info
    /// </summary>
    /// <param name="func">Creates the content stream</param>
    /// <param name="st">Disposes the stream</param>
    /// <returns>File info</returns>
    public ViewerFileInfo LoadInfo(Func<Stream> func, Action<IDisposable> st)
    {
        // Only the encryption flag is filled in, and the file type is the one given to the
        // constructor.
        return new ViewerFileInfo(fileType)
        {
            Encrypted = IsEncrypted(func)
        };
    }

    /// <summary>
    /// Checks whether the project is password protected
    /// </summary>
    /// <param name="func">Creates the content stream</param>
    /// <returns>True if protected</returns>
    private bool IsEncrypted(Func<Stream> func)
    {
        Stream stream = func();
        // Rewinding before and after lets the project reader start at the beginning and leaves the
        // stream at its start for later readers. Non-seekable streams are read from their current
        // position.
        StreamHelpers2.RewindIfSeekable(stream);

        bool isPasswordProtected = ProjectFile.GetProjectFileInfo(stream).IsPasswordProtected;

        StreamHelpers2.RewindIfSeekable(stream);

        return isPasswordProtected;
    }
}
