/// <summary>
/// Wraps a private MemoryStream that is created empty at construction.
/// </summary>
internal sealed class MemoryBufferHolder {
  private System.IO.MemoryStream buffer;

  internal MemoryBufferHolder() {
    buffer = new System.IO.MemoryStream();
  }
}
