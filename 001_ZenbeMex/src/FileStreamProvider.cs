/*
 * Opens file streams by a case-insensitive mode: "rw" opens or creates the file for reading and
 * writing, "r" opens an existing file read-only, and any other mode throws ArgumentException.
 */
using System;
using System.IO;

#nullable disable
internal sealed class FileStreamProvider : ResourceProvider
{
  public Stream OpenStream(string path, string mode)
  {
    if (mode.Equals("rw", StringComparison.OrdinalIgnoreCase))
      return (Stream) new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
    if (mode.Equals("r", StringComparison.OrdinalIgnoreCase))
      return (Stream) new FileStream(path, FileMode.Open, FileAccess.Read);
    throw new ArgumentException(string.Format("mode {0} is unsupported", (object) mode), nameof (mode));
  }
}
