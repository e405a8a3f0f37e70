/*
 * Produces a zlib stream. The constructor writes a two-byte header, and each Process call sends
 * data to a deflate compressor and folds it into a running Adler-32. Finish closes the compressor
 * and appends the checksum. Default compression uses the framework DeflateStream; other levels go
 * through TransformStream. GetValue and SetValue save and restore the checksum, a snapshot of the
 * active compressor and, when the output is an IValueBox, its state.
 */
#nullable disable
namespace Aspose.Drawing.Internal;

internal sealed class ZlibWriter : StreamBase, IProcessor, IValueBox
{
  private readonly System.IO.Compression.DeflateStream deflateStream;
  private readonly TransformStream transformStream;
  /// <summary>
  /// Chooses the compressor for every later call; it is set once in the constructor.
  /// </summary>
  private bool useTransform;
  private readonly System.IO.Stream output;
  private ushort adlerHigh;
  /// <summary>
  /// Adler-32 starts with the low sum at 1 and the high sum at 0.
  /// </summary>
  private ushort adlerLow = 1;

  public ZlibWriter(System.IO.Stream stream, CompressionLevel compression)
  {
    stream.WriteByte((byte) 120);
    stream.WriteByte((byte) 156);
    if (compression == CompressionLevel.Default)
    {
      // leaveOpen is true so the output stays usable for the checksum trailer after the compressor
      // is disposed.
      this.deflateStream = new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Compress, true);
    }
    else
    {
      int level = (int) compression;
      this.useTransform = true;
      this.transformStream = new TransformStream(stream, CodecKind.Deflate, (CompressionLevel2) level, true);
    }
    this.output = stream;
  }

  public void Finish()
  {
    // Call this after the last Process call. Disposing the compressor writes its final block
    // before the trailer.
    if (this.useTransform)
    {
      this.transformStream.Flush();
      this.transformStream.Dispose();
    }
    else
    {
      this.deflateStream.Flush();
      this.deflateStream.Dispose();
    }
    // The trailer is big-endian, high sum first.
    this.output.WriteByte((byte) ((uint) this.adlerHigh >> 8));
    this.output.WriteByte((byte) this.adlerHigh);
    this.output.WriteByte((byte) ((uint) this.adlerLow >> 8));
    this.output.WriteByte((byte) this.adlerLow);
    this.output.Flush();
  }

  public void Process(ImageRegion region, byte[] data, Extent source, Extent target)
  {
    if (this.useTransform)
      this.transformStream.Write(data, 0, data.Length);
    else
      this.deflateStream.Write(data, 0, data.Length);
    // Joins the two halves into one 32-bit value, updates it over the data, then splits the result
    // back.
    uint checksum = Adler32.Update((uint) ((int) this.adlerHigh << 16 /*0x10*/ | (int) this.adlerLow), data, 0, data.Length);
    this.adlerLow = (ushort) checksum;
    this.adlerHigh = (ushort) (checksum >> 16 /*0x10*/);
  }

  public void Process(ImageRegion region, byte[] data, Extent source, Extent target, DecodeOptions options)
  {
    throw new System.NotSupportedException();
  }

  public object GetValue()
  {
    IValueBox innerBox = this.output as IValueBox;
    object innerState = innerBox != null ? innerBox.GetValue() : (object) null;
    SavedState savedState = new SavedState();
    savedState.SetState(innerState);
    // Snapshots whichever compressor useTransform selects.
    savedState.SetHandle(ObjectSnapshot.Capture(this.useTransform ? (object) this.transformStream : (object) this.deflateStream));
    savedState.AdlerHigh = this.adlerHigh;
    savedState.AdlerLow = this.adlerLow;
    return (object) savedState;
  }

  public void SetValue(object d)
  {
    // Objects of any other type are ignored.
    if (!(d is SavedState state))
      return;
    IValueBox innerBox = this.output as IValueBox;
    innerBox?.SetValue(state.GetState());
    this.adlerHigh = state.AdlerHigh;
    this.adlerLow = state.AdlerLow;
    if (this.useTransform)
      state.GetHandle().Restore((object) this.transformStream);
    else
      state.GetHandle().Restore((object) this.deflateStream);
  }

  protected override void ReleaseResources()
  {
    if (this.useTransform)
    {
      this.transformStream?.Dispose();
    }
    else
    {
      System.IO.Compression.DeflateStream deflate = this.deflateStream;
      deflate?.Dispose();
    }
    this.output.Flush();
    // Unlike Finish, this also disposes the output stream.
    this.output.Dispose();
  }

  private sealed class SavedState
  {
    private object state;
    private ObjectSnapshot handle;
    public ushort AdlerHigh;
    public ushort AdlerLow;

    public SavedState()
    {
    }

    public object GetState()
    {
      return this.state;
    }

    public void SetState(object d)
    {
      this.state = d;
    }

    public ObjectSnapshot GetHandle()
    {
      return this.handle;
    }

    public void SetHandle(ObjectSnapshot d)
    {
      this.handle = d;
    }
  }
}
