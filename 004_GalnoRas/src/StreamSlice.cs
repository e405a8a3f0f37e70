/*
 * Presents a base stream from a fixed offset onward. Length, SetLength and SeekToStart add or
 * subtract that offset. The base stream is disposed only when the slice owns it, and text computed
 * from the stream is cached after the first request. Static helpers copy streams with a 32 KB
 * buffer.
 */
using System;
using System.Diagnostics;
using System.IO;

#nullable disable
internal sealed partial class StreamSlice : IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly bool ownsStream;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly long offset;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private string text;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool disposed;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Stream baseStream;

  public StreamSlice()
  {
    // The default slice owns an empty memory stream and starts at offset 0.
    this.SetBaseStream((Stream) new MemoryStream(0));
    this.ownsStream = true;
    this.offset = 0L;
  }

  public bool GetDisposed() => this.disposed;

  private void SetDisposed(bool value) => this.disposed = value;

  public Stream GetBaseStream() => this.baseStream;

  private void SetBaseStream(Stream value) => this.baseStream = value;

  public long GetLength()
  {
    // For example, a base stream of 100 bytes with offset 10 gives a length of 90.
    return this.GetBaseStream().Length - this.offset;
  }

  public void SetLength(long bufferEnd) => this.GetBaseStream().SetLength(bufferEnd + this.offset);

  public string GetText()
  {
    // The stream is repositioned on every call, even when the text is already cached.
    this.SeekToStart();
    if (this.text == null)
      this.text = StreamHasher.aabt(this.GetBaseStream());
    return this.text;
  }

  public void SeekToStart() => this.GetBaseStream().Position = this.offset;

  public void Dispose()
  {
    this.DisposeCore(true);
    GC.SuppressFinalize((object) this);
  }

  public static void CopyStream(Stream source, Stream destination) => StreamSlice.CopyStream(source, destination, 32768);

  public static Stream CopyToMemory(Stream source)
  {
    MemoryStream destination = new MemoryStream(0);
    StreamSlice.CopyStream(source, (Stream) destination);
    destination.Position = 0L;
    return (Stream) destination;
  }

  public static byte[] ReadAllBytes(Stream source)
  {
    // The source is rewound to 0 first, so it must be seekable.
    source.Position = 0L;
    using (StreamSlice slice = new StreamSlice(source, false))
      return slice.ToBytes();
  }

  public byte[] ToBytes()
  {
    // With offset 0 over a MemoryStream, ToArray returns the whole content no matter where the
    // position is.
    if (this.offset == 0L && this.GetBaseStream() is MemoryStream memoryStream)
      return memoryStream.ToArray();
    // In other cases the bytes from the offset to the end are copied.
    this.SeekToStart();
    using (MemoryStream destination = new MemoryStream(0))
    {
      StreamSlice.CopyStream(this.GetBaseStream(), (Stream) destination);
      return destination.ToArray();
    }
  }

  protected void DisposeCore(bool disposing)
  {
    // Repeated calls do nothing. The base stream is disposed only when the call comes from Dispose
    // and the slice owns it.
    if (this.GetDisposed())
      return;
    if (disposing && this.ownsStream)
      this.GetBaseStream().Dispose();
    this.SetDisposed(true);
  }

  private static void CopyStream(Stream source, Stream destination, int bufferSize)
  {
    byte[] buffer = new byte[bufferSize];
    int count;
    // Copying starts at the source's current position and stops when Read returns 0.
    while ((count = source.Read(buffer, 0, bufferSize)) != 0)
      destination.Write(buffer, 0, count);
  }
}
