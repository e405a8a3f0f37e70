/*
 * Supplies a blob from a file path: Open reads the named file again on each call, and Clone copies
 * only the path.
 */
using System.IO;

internal sealed class FilePathSource:BlobSourceBase {
  private string path;
  private FilePathSource() {}
  public FilePathSource(string name) {
    path=name;
  }
  public string GetPath() {
    return path;
  }
  public void SetPath(string value) {
    path=value;
  }
  public override Stream Open() {
    return File.OpenRead(path);
  }
  public override object Clone() {
    return new FilePathSource(path);
  }
}
