/*
 * Wraps another stream to compress written data or decompress read data through native zlib state,
 * with the direction fixed at construction. Compression starts at level 1 and can be tuned with
 * SetCompressionLevel and SetWindowBits, which work only when compressing, while SetDictionary
 * serves either mode. Write hands bytes to the four-argument Flush, and Flush() and Dispose force
 * a sync or finish flush through the same path. The stream cannot seek or report its length or
 * position. Dispose ends the native state, frees any dictionary memory and, unless leaveOpen was
 * given, disposes the inner stream.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Compression;

internal sealed partial class ZlibStream : System.IO.Stream
 {
  /// <summary>
  /// Set to null once the inner stream is disposed; EnsureNotDisposed, CanRead and CanWrite treat
  /// null as released.
  /// </summary>
  private Stream stream;
  private CompressionMode mode;
  private bool leaveOpen;
  private bool disposed;
  /// <summary>
  /// Allocated only when decompressing, with 65520 bytes.
  /// </summary>
  private byte[] compbuffer;
  private int bufferOffset;
  private int bufferCount;
  /// <summary>
  /// Only one of the two native states is created, matching mode.
  /// </summary>
  private ZlibNative.DeflateState maincomp;
  private ZlibNative.InflateState maindecomp;
  /// <summary>
  /// Unmanaged copy of the latest dictionary, kept rather than freed right after the native call,
  /// until the next SetDictionary or Dispose.
  /// </summary>
  private IntPtr unseqbuffer = IntPtr.Zero;
  private ZlibNative.StreamFormat format = ZlibNative.StreamFormat.Zlib;

  #region Public members
  public unsafe ZlibStream(Stream stream, CompressionMode mode, bool leaveOpen)
  {
   if (stream == null)
   {
    throw new ArgumentNullException(StringTable.DecodeString(2109239126));
   }
   // Only the two defined CompressionMode values are accepted, so an integer cast to the enum
   // outside them throws.
   if (mode != CompressionMode.Decompress && mode != CompressionMode.Compress)
   {
    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109239133));
   }
   this.stream = stream;
   this.mode = mode;
   this.leaveOpen = leaveOpen;
   switch (this.mode)
   {
   case CompressionMode.Decompress:
    // The direction is checked against the inner stream's capability before any native state is
    // created.
    if (!this.stream.CanRead)
    {
     throw new ArgumentException(StringTable.DecodeString(2109239112), StringTable.DecodeString(2109239151));
    }
    this.maindecomp = ZlibNative.CreateInflateState();
    ZlibNative.InflateInit(ref this.maindecomp);
    this.compbuffer = new byte[65520];
    break;
   case CompressionMode.Compress:
    if (!this.stream.CanWrite)
    {
     throw new ArgumentException(StringTable.DecodeString(2109238938), StringTable.DecodeString(2109238974));
    }
    this.maincomp = ZlibNative.CreateDeflateState(null, null, null);
    // New compressors start at level 1, and callers can change it with SetCompressionLevel.
    this.SetCompressionLevel(1);
    break;
   }
  }
  public ZlibStream(Stream stream, CompressionMode mode)
   : this(stream, mode, false)
  {
  }
  #endregion
  #region  Destructor
  /// <summary>
  /// The finalizer releases native state without flushing or touching the inner stream.
  /// </summary>
  ~ZlibStream()
  {
   this.Dispose(false);
  }
  #endregion
  #region Methods
  public void SetCompressionLevel(int level)
  {
   if (mode != CompressionMode.Compress)
   {
    throw new InvalidOperationException(StringTable.DecodeString(2109238949));
   }
   // Levels 0 to 11 are accepted; the mode and range checks run before the disposed check.
   if (level < 0 || level > 11)
   {
    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109239025), StringTable.DecodeString(2109239036) + 0 + StringTable.DecodeString(2109628789) + 11);
   }
   EnsureNotDisposed();
   ZlibNative.SetParameter(ref this.maincomp, ZlibNative.Parameter.Level, (uint)level);
  }
  public unsafe void SetDictionary(byte[] dictionary)
  {
   if (dictionary == null)
   {
    throw new ArgumentNullException(StringTable.DecodeString(2109238789));
   }
   EnsureNotDisposed();
   // A previous dictionary buffer is freed first, so only the latest one stays allocated.
   if (unseqbuffer != IntPtr.Zero)
   {
    Marshal.FreeHGlobal(unseqbuffer);
   }
   unseqbuffer = Marshal.AllocHGlobal(dictionary.Length);
   Marshal.Copy(dictionary, 0, unseqbuffer, dictionary.Length);
   // The same copied buffer serves either direction, and mode picks the deflate or inflate call.
   if (mode == CompressionMode.Compress)
   {
    ZlibNative.DeflateSetDictionary(ref this.maincomp, (ZlibNative.DataLength)dictionary.Length, (byte*)unseqbuffer.ToPointer());
    return;
   }
   ZlibNative.InflateSetDictionary(ref this.maindecomp, (ZlibNative.DataLength)dictionary.Length, (byte*)unseqbuffer.ToPointer());
  }
  public void SetWindowBits(int level)
  {
   if (mode != CompressionMode.Compress)
   {
    throw new InvalidOperationException(StringTable.DecodeString(2109238832));
   }

   // Window bits must lie between 10 and 24.
   if (level < 10 || level > 24)
   {
    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109238879), StringTable.DecodeString(2109238858) + 10 + StringTable.DecodeString(2109628789) + 24);
   }
   EnsureNotDisposed();
   ZlibNative.SetParameter(ref this.maincomp, ZlibNative.Parameter.WindowBits, (uint)level);
  }
  #endregion
  #region IDisposable methods
  protected override void Dispose(bool disposing)
  {
   if (!disposed)
   {
    // On an explicit Dispose the final Finish flush must run before DeflateEnd, or the compressed
    // stream would lack its trailing data; the finalizer skips it, as the inner stream may already
    // be finalized.
    if (disposing)
    {
     Flush(true);
    }
    // Only the state for the current mode is ended, and the disposed flag keeps a second Dispose
    // from ending it again.
    if (mode == CompressionMode.Compress)
    {
     ZlibNative.DeflateEnd(ref maincomp);
    }
    else
    {
     ZlibNative.InflateEnd(ref maindecomp);
    }
    if (unseqbuffer != IntPtr.Zero)
    {
     Marshal.FreeHGlobal(unseqbuffer);
     unseqbuffer = IntPtr.Zero;
    }
    disposed = true;
   }
   // The inner stream is disposed only on an explicit Dispose without leaveOpen, then nulled so
   // that later calls see the stream as released.
   if (disposing && !leaveOpen && stream != null)
   {
    stream.Dispose();
    stream = null;
   }
   base.Dispose(disposing);
  }
  #endregion
  #region Stream methods
  public override void Flush()
  {
   EnsureNotDisposed();
   Flush(false);
  }
  /// <summary>
  /// Does nothing when decompressing or when the deflate state is null; otherwise it pushes an
  /// empty buffer with a Sync flush, or a Finish flush when the stream ends.
  /// </summary>
  private void Flush(bool ends)
  {
   if (mode != CompressionMode.Compress)
   {
    return;
   }
   if (ZlibNative.IsNull(ref maincomp))
   {
    return;
   }
   ZlibNative.FlushMode flushmode = ends ? ZlibNative.FlushMode.Finish : ZlibNative.FlushMode.Sync;
   byte[] temp = new byte[0];
   Flush(temp, 0, 0, flushmode);
  }
  public override long Seek(long offset, SeekOrigin origin)
  {
   throw new System.NotSupportedException();
  }
  public override void SetLength(long length)
  {
   throw new System.NotSupportedException();
  }
  private static void CheckParams(byte[] array, int offset, int count)
  {
   if (array == null)
   {
    throw new ArgumentNullException(StringTable.DecodeString(2109238679));
   }
   if (offset < 0)
   {
    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109238658));
   }
   if (count < 0)
   {
    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109238665));
   }
   // count must fit in what remains after offset; e.g. a 10-byte array with offset 8 allows a
   // count of up to 2.
   if (array.Length - offset < count)
   {
    throw new ArgumentException(StringTable.DecodeString(2109238708));
   }
  }
  /// <summary>
  /// Writing requires compress mode, and the bytes go straight into the deflate path with no flush
  /// requested.
  /// </summary>
  public override void Write(byte[] array, int offset, int count)
  {
   if (mode != CompressionMode.Compress)
   {
    throw new System.InvalidOperationException(StringTable.DecodeString(2109238430));
   }
   EnsureNotDisposed();
   CheckParams(array, offset, count);
   Flush(array, offset, count, ZlibNative.FlushMode.None);
  }
public override bool CanRead
  {
   get
   {
    // Once disposal has released the inner stream, the stream reports that it can neither read nor
    // write.
    if (stream == null)
    {
     return false;
    }
    return (mode == CompressionMode.Decompress && stream.CanRead);
   }
  }
  public override bool CanSeek
  {
   get
   {
    return false;
   }
  }
public override bool CanWrite
  {
   get
   {
    if (stream == null) { return false; }
    return (mode == CompressionMode.Compress && stream.CanWrite);
   }
  }
  public override long Length
  {
   get
   {
    throw new NotSupportedException();
   }
  }
  public override long Position
  {
   get
   {
    throw new NotSupportedException();
   }
   set
   {
    throw new NotSupportedException();
   }
  }
  #endregion
  #region Private functions
  /// <summary>
  /// A null inner stream covers disposal without leaveOpen, and the disposed flag covers disposal
  /// with leaveOpen, where the inner stream is kept.
  /// </summary>
  private void EnsureNotDisposed()
  {
   if (stream == null)
   {
    throw new ObjectDisposedException(null, StringTable.DecodeString(2109238441));
   }
   if (disposed)
   {
    throw new ObjectDisposedException(null);
   }
  }
  #endregion
 }
