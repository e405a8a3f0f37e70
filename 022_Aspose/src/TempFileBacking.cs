/*
 * Base for storage backed by one temporary file. The constructor resolves the directory through
 * aeag and passes it to mol. It then names the file with a new GUID inside that directory and
 * passes the size to mol. Disposal deletes the file.
 */
using System;
using System.IO;

internal abstract partial class TempFileBacking : Aspose.PSD.DisposableObject
{
    protected readonly string tempFilePath;
    private long capacity;
    protected TempFileBacking(string directory, long size)
    {
        directory = aeag(directory);
        mol(directory);
        tempFilePath = Path.Combine(directory, Guid.NewGuid().ToString());
        mol(size);
    }
    protected override void ReleaseManagedResources()
    {
        // The existence check lets disposal finish when the file was never created or was already
        // removed.
        if (File.Exists(tempFilePath))
        {
            File.Delete(tempFilePath);
        }

        base.ReleaseManagedResources();
    }
    public abstract IAccessor<T> CreateAccessorForValueTypes<T>(int length) where T : struct;
    public abstract IAccessor<T> CreateAccessorAt<T>(mh source, long offset);
    protected abstract void Initialize();
}
