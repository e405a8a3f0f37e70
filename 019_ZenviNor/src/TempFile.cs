/*
 * Base for disposable temporary-file storage. Construction resolves the folder, creates it if
 * missing, picks a GUID-named path in it and records a size. Disposal deletes the file at that
 * path if it exists. Subclasses supply preparation and segment accessors.
 */
using System.IO;
using System;

using Storage = System.IO.File;

using ZenviNor;

internal abstract class TempFile : DisposableObject
{
    protected readonly string filePath;

    private long _streamSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="TempFile" /> class.
    /// </summary>
    protected TempFile(string tempFolder, long streamSize)
    {
        tempFolder = ProcessTempFolder(tempFolder);

        CreateTempFolder(tempFolder);

        // A fresh GUID name gives each instance its own path; the file itself is not created here.
        filePath = Path.Combine(tempFolder, Guid.NewGuid().ToString());

        SetStreamSize(streamSize);
    }

    public long GetSize()
    {
        return _streamSize;
    }

    private void SetStreamSize(long streamLength)
    {
        _streamSize = streamLength;
    }

    /// <summary>
    /// Virtual so subclasses can react to a new length; the base only records it for GetSize.
    /// </summary>
    public virtual void SetStreamLength(long streamLength)
    {
        SetStreamSize(streamLength);
    }

    protected override void ReleaseManagedResources()
    {
        // The file may never have been written, so deletion waits on the existence check; the
        // folder stays.
        if (Storage.Exists(filePath))
            Storage.Delete(filePath);

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Access and missing-path failures become WrappedException with specific error codes and the
    /// folder in the message; other errors are wrapped generically.
    /// </summary>
    private void CreateTempFolder(string tempFolder)
    {
        if (!Directory.Exists(tempFolder))
        {
            try
            {
                Directory.CreateDirectory(tempFolder);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new WrappedException(ErrorCode.AccessDenied,
                    string.Format(ResourceStrings2.GetString(-923761074), tempFolder), e);
            }
            catch (DirectoryNotFoundException e)
            {
                throw new WrappedException(ErrorCode.PathNotFound,
                    string.Format(ResourceStrings2.GetString(-923761097), tempFolder), e);
            }
            catch (Exception e)
            {
                throw WrappedException.Wrap(e);
            }
        }
    }

    /// <summary>
    /// Null or empty gives the system temp path, a rooted path is used as is, and a relative name
    /// such as "cache" is placed under the system temp path.
    /// </summary>
    private string ProcessTempFolder(string tempFolder)
    {
        if (string.IsNullOrEmpty(tempFolder))
            return Path.GetTempPath();

        if(Path.IsPathRooted(tempFolder))
            return tempFolder;

        return Path.Combine(Path.GetTempPath(), tempFolder);
    }

    public abstract SegmentAccessor<T> CreateAccessorForValueTypes<T>(int id) where T : struct;

    public abstract SegmentAccessor<T> CreateAccessor<T>(SerializationSurrogates surrogates, long headerPointer);

    protected abstract void Prepare();
}
