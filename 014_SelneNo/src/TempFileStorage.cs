/*
 * Base class for storage backed by a temporary file. The constructor resolves a directory, creates
 * it if it is missing and picks a fresh GUID-named file path inside it; subclasses allocate the
 * file and create typed accessors. The file is deleted during managed release if it exists.
 */
using System;
using System.IO;

using SelneNo.FlatArray.Exceptions;

internal abstract class TempFileStorage : SelneNo.DisposableObject
{
    protected readonly string TempFilePath;

    private long size;

    public abstract BlockIndex<T> CreateAccessorForValueTypes<T>(int p0) where T : struct;

    public abstract BlockIndex<T> CreateAccessorOf<T>(SerializationSurrogateRegistry p0, long p1);

    protected abstract void Allocate();

    protected TempFileStorage(string path, long cacheSize)
    {
        path = this.ResolvePath(path);
        // The directory is created here, so an unusable location fails at construction.
        this.EnsureDirectory(path);
        this.TempFilePath = Path.Combine(path, System.Guid.NewGuid().ToString());

        this.StoreSize(cacheSize);
    }

    #region Properties

    public long GetSize()
    {
        return this.size;
    }

    private void StoreSize(long value)
    {
        this.size = value;
    }

    #endregion

    /// <summary>
    /// The base implementation only stores the value; subclasses may override it.
    /// </summary>
    public virtual void SetSize(long value)
    {
        this.StoreSize(value);
    }

    protected override void ReleaseManagedResources()
    {
        // A file that was never created is skipped, so release does not throw for it.
        if (File.Exists(this.TempFilePath))
        {
            File.Delete(this.TempFilePath);
        }

        base.ReleaseManagedResources();
    }
    
    /// <summary>
    /// Access denial and an invalid path map to specific FlatArrayException kinds; any other
    /// failure is converted by FromException.
    /// </summary>
    private void EnsureDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new FlatArrayException(
                    ErrorType.AccessError,
                    string.Format(
                        "Exception during creating directory for data file in location \"{0}\"", path),
                    e);
            }
            catch (DirectoryNotFoundException e)
            {
                throw new FlatArrayException(
                    ErrorType.IOError,
                    string.Format("Specified path is invalid \"{0}\"", path),
                    e);
            }
            catch (Exception e)
            {
                throw FlatArrayException.FromException(e);
            }
        }
    }
    
    /// <summary>
    /// A null or empty path uses the system temp directory, a rooted path is used as given, and a
    /// relative path such as "cache" is joined under the temp directory.
    /// </summary>
    private string ResolvePath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return Path.GetTempPath();
        }

        if (Path.IsPathRooted(path))
        {
            return path;
        }

        return Path.Combine(Path.GetTempPath(), path);
    }
}
