/*
 * Wraps FileStream around a file that by default gets a fresh GUID-based name in a subfolder of
 * the system temp directory. The file is deleted on disposal when the delete flag is set.
 */
using System;
using System.IO;

internal sealed class TempFileStream : FileStream
{
    private readonly bool deleteOnDispose;

    public TempFileStream(
      string path = null,
      bool fileDeleteOnDispose = true,
      FileMode mode = FileMode.OpenOrCreate,
      FileAccess access = FileAccess.ReadWrite,
      FileShare share = FileShare.None)
      : base(path ?? TempFileStream.CreateTempFilePath(), mode, access, share)
    {
      this.deleteOnDispose = fileDeleteOnDispose;
    }

    /// <summary>
    /// A call with no arguments picks this constructor over the all-optional one, so it truncates
    /// with FileMode.Create rather than OpenOrCreate.
    /// </summary>
    public TempFileStream()
      : base(TempFileStream.CreateTempFilePath(), FileMode.Create, FileAccess.ReadWrite, FileShare.None)
    {
      this.deleteOnDispose = true;
    }

    /// <summary>
    /// Write mode creates a write-only file; any other mode opens or creates the file read-only.
    /// </summary>
    public TempFileStream(fuf mode, bool fileDeleteOnDispose)
      : base(TempFileStream.CreateTempFilePath(), mode == fuf.Write ? FileMode.Create : FileMode.OpenOrCreate, mode == fuf.Write ? FileAccess.Write : FileAccess.Read)
    {
      this.deleteOnDispose = fileDeleteOnDispose;
    }

    /// <summary>
    /// With a caller's path, write mode appends and any other mode requires the file to exist.
    /// </summary>
    public TempFileStream(string path, fuf mode, bool fileDeleteOnDispose)
      : base(path, mode == fuf.Write ? FileMode.Append : FileMode.Open, mode == fuf.Write ? FileAccess.Write : FileAccess.Read)
    {
      this.deleteOnDispose = fileDeleteOnDispose;
    }

    public TempFileStream(byte[] data)
      : this()
    {
      this.Write(data, 0, data.Length);
    }

    public sealed override void Write(byte[] array, int offset, int count)
    {
      base.Write(array, offset, count);
    }

    public byte[] ToByteArray()
    {
      // The caller's position is restored after the whole stream is read from the start.
      long position = this.Position;
      this.Position = 0L;
      byte[] numArray = new byte[this.Length];
      this.Read(numArray, 0, numArray.Length);
      this.Position = position;
      return numArray;
    }

    protected override void Dispose(bool disposing)
    {
      // The base stream is closed before the file is deleted, and any failure to delete is
      // ignored.
      base.Dispose(disposing);
      if (!this.deleteOnDispose)
        return;
      try
      {
        File.Delete(this.Name);
      }
      catch
      {
      }
    }

    public static string CreateTempFilePath()
    {
      string path1 = global::System.IO.Path.GetTempPath();
      string path = global::System.IO.Path.Combine(path1, StringTable.GetString(1523012058));
      if (!Directory.Exists(path))
        Directory.CreateDirectory(path);
      return global::System.IO.Path.Combine(path, Guid.NewGuid().ToString() + StringTable.GetString(1522889089));
    }
}
