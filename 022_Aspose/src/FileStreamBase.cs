/*
 * Base for file-backed storage that owns one uniquely named file in a resolved directory, records
 * a logical position, and deletes the file when disposed. The constructor resolves the directory,
 * creates it if it is absent, names the file with a new GUID and stores the initial position, in
 * that order. Subclasses supply the value accessors and flushing. Seek only records the new
 * position and does no I/O here, so subclasses that move a real stream override it.
 */
using System;
using System.IO;

using Aspose.PSD;
using Aspose.PSD.FlatArray.Exceptions;

internal abstract class FileStreamBase : DisposableObject
{
    protected readonly string filePath;
    private long position;

    public abstract IValueAccessor<T> CreateAccessorForValueTypes<T>(int count) where T : struct;

    public abstract IValueAccessor<T> CreateAccessor<T>(MapOptions options, long offset);

    protected abstract void Flush();

    protected FileStreamBase(string directory, long initialPosition)
    {
        // Null or empty becomes the system temp path, and a relative name such as "cache" becomes
        // "cache" under the temp path. A rooted path is used as given.
        directory = ResolveDirectory(directory);
        EnsureDirectoryExists(directory);
        // A fresh GUID keeps files from different instances in the same directory apart. Only the
        // path is fixed here; the file itself is not created.
        filePath = Path.Combine(directory, Guid.NewGuid().ToString());
        SetPosition(initialPosition);
    }

    public long GetPosition()
    {
        return position;
    }

    private void SetPosition(long value)
    {
        position = value;
    }

    public virtual void Seek(long value)
    {
        SetPosition(value);
    }

    protected override void ReleaseManagedResources()
    {
        // The existence check lets disposal succeed when the file was never created, for example
        // if no accessor was ever made.
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Creation failures surface as FlatArrayException: access denied and missing parent directory
    /// get their own error kinds, and anything else is wrapped. The specific catches must stay
    /// ahead of the general one.
    /// </summary>
    private void EnsureDirectoryExists(string directory)
    {
        if (!Directory.Exists(directory))
        {
            try
            {
                Directory.CreateDirectory(directory);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new FlatArrayException(ErrorKind.AccessDenied, string.Format("Access to the directory '{0}' is denied.", directory), ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new FlatArrayException(ErrorKind.DirectoryNotFound, string.Format("The directory '{0}' could not be found.", directory), ex);
            }
            catch (Exception ex)
            {
                throw FlatArrayException.Wrap(ex);
            }
        }
    }

    private string ResolveDirectory(string directory)
    {
        if (string.IsNullOrEmpty(directory))
        {
            return Path.GetTempPath();
        }

        if (Path.IsPathRooted(directory))
        {
            return directory;
        }

        return Path.Combine(Path.GetTempPath(), directory);
    }
}
