/*
 * Wraps a caller's seekable stream as a file handle after checking its first three bytes against
 * the accepted header patterns, taking the position at construction as the start of the content.
 * Each reader rewinds to that start before use, so OpenStream, GetExtension and SetPassword all
 * share one stream object. Dispose closes the stream only when it was passed with leaveOpen false,
 * clears the cached text, and raises the handlers registered through the lock-free
 * Add/RemoveDisposedHandler methods.
 */
using System;
using System.IO;
using System.Threading;

internal sealed class StreamImageSource : IFileHandle, IDisposeNotifier, IDisposable, IEquatable<IFileHandle>, IEquatable<StreamImageSource>
{
  private readonly string fileName;
  private long startPosition;
  private string cachedBase64;
  private Stream stream;
  private readonly bool ownsStream;
  private bool disposed;
  private EventHandler disposedHandlers;
  private readonly OutputFormat outputFormat = OutputFormat.Secondary();

  public StreamImageSource(string path, Stream stream, bool leaveOpen)
  {
    if (TextFlow.jop(path))
      throw new ArgumentException(StringTable.Lookup(678652008), StringTable.Lookup(678651974));
    this.ownsStream = !leaveOpen;
    StreamUtilities.ValidateReadable(stream, true);
    this.startPosition = stream.Position;
    ByteBuffer headerBuffer = new ByteBuffer(stream, 3);
    byte[] bytes = headerBuffer.CopyPrefix(3);
    // Restoring the position after peeking leaves the content starting where the caller left the
    // stream.
    stream.Position = this.startPosition;
    if (!StreamImageSource.IsSupported(bytes))
      throw new ArgumentException(StringTable.Lookup(678651987), StringTable.Lookup(678653833));
    this.fileName = Path.GetFileNameWithoutExtension(path);
    this.stream = stream;
  }

  public static bool IsSupported(Stream stream)
  {
    StreamUtilities.ValidateReadable(stream, true);
    long position = stream.Position;
    ByteBuffer headerBuffer = new ByteBuffer(stream, 3);
    byte[] data = headerBuffer.CopyPrefix(3);
    stream.Position = position;
    return StreamImageSource.IsSupported(data);
  }

  private static bool IsSupported(byte[] header)
  {
    // Accepts a first byte of 255 with 15 in the high four bits of the second byte, or the bytes
    // 73, 68, 51; for example 255 followed by 251 passes because 251 >> 4 is 15.
    return (int) header[0] == 255 && (int) header[1] >> 4 == 15 || (int) header[0] == 73 && (int) header[1] == 68 && (int) header[2] == 51;
  }

  public string GetName() => this.fileName;

  public string GetFileName()
  {
    return this.fileName + StringTable.Lookup(678439653) + this.outputFormat.GetSummary();
  }

  IHeaderInfo IFileHandle.GetHeaderInfo() => (IHeaderInfo) this.outputFormat;

  public OutputFormat GetImageInfo() => this.outputFormat;

  public Stream OpenStream()
  {
    if (this.disposed)
      throw new ObjectDisposedException(StringTable.Lookup(678653830));
    // Returns the shared stream itself, rewound on each call, so disposing it would close the
    // source for every later reader.
    this.stream.Position = this.startPosition;
    return this.stream;
  }

  public string GetExtension()
  {
    if (this.disposed)
      throw new ObjectDisposedException(StringTable.Lookup(678653830));
    // The Base64 text is built once from the start position and cached until Dispose, and the
    // position is restored afterwards.
    if (this.cachedBase64 != null)
      return this.cachedBase64;
    this.stream.Position = this.startPosition;
    this.cachedBase64 = DataUriHelper.ToBase64(this.stream, true);
    this.stream.Position = this.startPosition;
    return this.cachedBase64;
  }

  public void SetPassword(string path)
  {
    if (this.disposed)
      throw new ObjectDisposedException(StringTable.Lookup(678653830));
    // File.Create overwrites any existing file at path, and the content is copied from the start
    // position.
    using (FileStream fileStream = File.Create(path))
    {
      this.stream.Position = this.startPosition;
      StreamUtilities.CopyStream(this.OpenStream(), (Stream) fileStream, true);
    }
  }

  public bool Equals(IFileHandle other) => (object) this == (object) other;

  public bool Equals(StreamImageSource other) => (object) this == (object) other;

  public void Dispose()
  {
    // Repeat calls return early, so the stream is released and the handlers fire only once.
    if (this.disposed)
      return;
    if (this.ownsStream)
      this.stream.Dispose();
    this.stream = (Stream) null;
    this.cachedBase64 = (string) null;
    this.disposed = true;
    EventHandler handlers = this.disposedHandlers;
    if (handlers != null)
      handlers((object) this, EventArgs.Empty);
  }

  /// <summary>
  /// Returns the disposed flag itself.
  /// </summary>
  public bool IsReady() => this.disposed;

  public void AddDisposedHandler(EventHandler handler)
  {
    EventHandler eventHandler1 = this.disposedHandlers;
    EventHandler eventHandler2;
    // Retries when another thread replaced the handler list between the read and CompareExchange,
    // so no concurrent add or remove is lost.
    do
    {
      eventHandler2 = eventHandler1;
      EventHandler value = (EventHandler) Delegate.Combine((Delegate) eventHandler2, (Delegate) handler);
      eventHandler1 = Interlocked.CompareExchange<EventHandler>(ref this.disposedHandlers, value, eventHandler2);
    }
    while (eventHandler1 != eventHandler2);
  }

  public void RemoveDisposedHandler(EventHandler handler)
  {
    EventHandler eventHandler1 = this.disposedHandlers;
    EventHandler eventHandler2;
    do
    {
      eventHandler2 = eventHandler1;
      EventHandler source = (EventHandler) Delegate.Remove((Delegate) eventHandler2, (Delegate) handler);
      eventHandler1 = Interlocked.CompareExchange<EventHandler>(ref this.disposedHandlers, source, eventHandler2);
    }
    while (eventHandler1 != eventHandler2);
  }
}
