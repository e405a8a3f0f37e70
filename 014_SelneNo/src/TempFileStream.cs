/*
 * A FileStream over a given or generated path that can delete its file on dispose. Generated paths
 * sit in a subfolder of the system temp path, which is created on demand, and get a GUID name with
 * a .tif extension. The StreamMode constructors choose read-only or write-only access from the
 * mode.
 */
using System;
using System.IO;

internal sealed class TempFileStream : FileStream
{
    readonly bool isTemporary;

    /// <summary>
    /// With no filename a generated path is used; OpenOrCreate keeps the existing contents of a
    /// named file.
    /// </summary>
    public TempFileStream(string filename = null, bool temporary = true, FileMode mode = FileMode.OpenOrCreate,
        FileAccess access = FileAccess.ReadWrite, FileShare share = FileShare.None)
        : base(filename ?? CreateTempFilePath(), mode, access, share)
    {
        this.isTemporary = temporary;
    }

    /// <summary>
    /// A call with no arguments binds to this constructor rather than the all-optional one, so it
    /// always creates a fresh temporary file with FileMode.Create.
    /// </summary>
    public TempFileStream()
        : base(CreateTempFilePath(), FileMode.Create, FileAccess.ReadWrite, FileShare.None)
    {
        this.isTemporary = true;
    }

    /// <summary>
    /// Open maps to OpenOrCreate with read access, and any other mode maps to Create with write
    /// access.
    /// </summary>
    public TempFileStream(StreamMode fileOp, bool temporary)
        : base(CreateTempFilePath(), fileOp == StreamMode.Open ? FileMode.OpenOrCreate : FileMode.Create, fileOp == StreamMode.Open ? FileAccess.Read : FileAccess.Write)
    {
        this.isTemporary = temporary;
    }

    /// <summary>
    /// For a named file, Open requires the file to exist and opens it read-only, and any other mode
    /// opens or creates it write-only.
    /// </summary>
    public TempFileStream(string filename, StreamMode fileOp, bool temporary)
        : base(filename, fileOp == StreamMode.Open ? FileMode.Open : FileMode.OpenOrCreate, fileOp == StreamMode.Open ? FileAccess.Read : FileAccess.Write)
    {
        this.isTemporary = temporary;
    }

    public override void Write(byte[] array, int offset, int count)
    {
        base.Write(array, offset, count);
    }
    public byte[] ToByteArray()
    {
        // Reads the whole file from the start, then restores the position so the caller's place in
        // the stream is kept.
        var oldPosition = this.Position;
        this.Position = 0;
        var data = new byte[this.Length];
        this.Read(data, 0, data.Length);
        this.Position = oldPosition;
        return data;
    }
    protected override void Dispose(bool disposing)
    {
        // The base dispose runs first so the handle is closed before deletion, and any exception
        // from the delete is swallowed.
        base.Dispose(disposing);
        if (this.isTemporary)
        {
            try
            {
                string fileName = this.Name;
                File.Delete(fileName);
            }
            catch
            {
            }
        }
    }

    public static string CreateTempFilePath()
    {
        var path = Path.GetTempPath();

        path = Path.Combine(path, "https://exampleurl/");
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // A new GUID per call keeps generated names distinct within the shared folder.
        var guid = Guid.NewGuid();
        var tempFileName = guid + ".tif";
        return Path.Combine(path, tempFileName);
    }
}
