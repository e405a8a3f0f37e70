/*
 * After the stream is disposed, deletes the file at its path and silently swallows any exception
 * from that attempt.
 */
using System.IO;

#nullable enable
internal sealed partial class DeleteOnDisposeFileStream : FileStream
{
  protected override void Dispose(bool disposing)
  {
    base.Dispose(disposing);
    try
    {
      string name = this.Name;
      File.Delete(name);
    }
    catch
    {
    }
  }
}
