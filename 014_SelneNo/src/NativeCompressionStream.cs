/*
 * Wraps another stream and runs it through native ZlibCodec handles, compressing on Write or
 * decompressing, with reads handled by aeky-side code in the partial class. The constructor fixes
 * the mode: decompression needs a readable stream and gets a decoder and a read buffer, and
 * compression needs a writable stream and gets an encoder at level 1. Setters for level, window
 * size and input buffer pass values to the handles. Dispose flushes the encoder with the finishing
 * mode, releases the native handle and unmanaged input copy, and disposes the base stream unless
 * leaveOpen was given. Seeking, length and position are unsupported.
 */
using System;
using System.Runtime.InteropServices;

internal sealed partial class NativeCompressionStream : System.IO.Stream
{
   private System.IO.Stream baseStream;
   private System.IO.Compression.CompressionMode mode;
   private bool leaveOpen;
   private bool disposed;
   /// <summary>
   /// Allocated only in Decompress mode; it stays null when compressing.
   /// </summary>
   private byte[] readBuffer;
   private int readOffset;
   private int readCount;
   private ZlibCodec.EncoderHandle encoder;
   private ZlibCodec.DecoderHandle decoder;
   /// <summary>
   /// Unmanaged copy owned by this stream. Each SetInputBuffer call replaces it, and Dispose frees
   /// it.
   /// </summary>
   private IntPtr inputBufferHandle = IntPtr.Zero;
   private ZlibCodec.CompressionFormat format = ZlibCodec.CompressionFormat.cne;

   public unsafe NativeCompressionStream(System.IO.Stream stream, System.IO.Compression.CompressionMode mode, bool leaveOpen)
   {
      if (stream == null)
      {
         throw new ArgumentNullException(StringTable.GetString(1523554590));
      }
      if (System.IO.Compression.CompressionMode.Compress != mode && System.IO.Compression.CompressionMode.Decompress != mode)
      {
         throw new ArgumentOutOfRangeException(StringTable.GetString(1523554563));
      }
      this.baseStream = stream;
      this.mode = mode;
      this.leaveOpen = leaveOpen;
      switch (this.mode)
      {
         case System.IO.Compression.CompressionMode.Decompress:
            if (!this.baseStream.CanRead)
            {
               throw new ArgumentException(StringTable.GetString(1523554804), StringTable.GetString(1523554769));
            }
            this.decoder = ZlibCodec.alvw();
            ZlibCodec.alyj(ref this.decoder);
            this.readBuffer = new byte[65520];
            break;
         case System.IO.Compression.CompressionMode.Compress:
            if (!this.baseStream.CanWrite)
            {
               throw new ArgumentException(StringTable.GetString(1523554778), StringTable.GetString(1523554726));
            }
            this.encoder = ZlibCodec.amck(null, null, null);
            // This needs mode already set to Compress, because SetCompressionLevel throws in any
            // other mode.
            this.SetCompressionLevel(1);
            break;
      }
   }

   public NativeCompressionStream(System.IO.Stream stream, System.IO.Compression.CompressionMode mode)
       : this(stream, mode, false)
   { }

   ~NativeCompressionStream()
   {
      Dispose(false);
   }

   public void SetCompressionLevel(int level)
   {
      if (this.mode != System.IO.Compression.CompressionMode.Compress)
      {
         throw new System.InvalidOperationException(StringTable.GetString(1523554731));
      }
      // Accepted levels are 0 through 11 inclusive. Window bits are checked the same way in
      // SetWindowSize, from 10 through 24.
      if (level < 0 || level > 11)
      {
         throw new ArgumentOutOfRangeException(StringTable.GetString(1523554431), StringTable.GetString(1523554400) + 0.ToString() + StringTable.GetString(1522985990) + 11.ToString());
      }
      this.EnsureNotDisposed();
      ZlibCodec.amcp(ref this.encoder, ZlibCodec.ParameterId.ccv, unchecked((uint)level));
   }

   public unsafe void SetInputBuffer(byte[] buffer)
   {
      if (buffer == null)
      {
         throw new ArgumentNullException(StringTable.GetString(1523554379));
      }
      this.EnsureNotDisposed();
      // The previous unmanaged copy is freed first, so repeated calls don't leak it.
      if (this.inputBufferHandle != IntPtr.Zero)
      {
         Marshal.FreeHGlobal(this.inputBufferHandle);
      }
      this.inputBufferHandle = Marshal.AllocHGlobal(buffer.Length);
      Marshal.Copy(buffer, 0, this.inputBufferHandle, buffer.Length);
      if (this.mode == System.IO.Compression.CompressionMode.Compress)
      {
         // The same unmanaged copy goes to whichever handle this stream's mode created.
         ZlibCodec.amdt(ref this.encoder, (ZlibCodec.ByteCount)buffer.Length, (byte*)(void*)this.inputBufferHandle);
      }
      else
      {
         ZlibCodec.alvx(ref this.decoder, (ZlibCodec.ByteCount)buffer.Length, (byte*)(void*)this.inputBufferHandle);
      }
   }

   public void SetWindowSize(int windowBits)
   {
      if (this.mode != System.IO.Compression.CompressionMode.Compress)
      {
         throw new System.InvalidOperationException(StringTable.GetString(1523554364));
      }
      if (windowBits < 10 || windowBits > 24)
      {
         throw new ArgumentOutOfRangeException(StringTable.GetString(1523554305), StringTable.GetString(1523554314) + 10.ToString() + StringTable.GetString(1522985990) + 24.ToString());
      }
      this.EnsureNotDisposed();
      ZlibCodec.amcp(ref this.encoder, ZlibCodec.ParameterId.cch, unchecked((uint)windowBits));
   }

   protected override void Dispose(bool disposing)
   {
      if (!this.disposed)
      {
         // Pending compressed output is flushed with the finishing mode before the encoder handle
         // is released. FlushEncoder does nothing when decompressing.
         this.FlushEncoder(true);
         if (this.mode == System.IO.Compression.CompressionMode.Compress)
         {
            ZlibCodec.amcn(ref this.encoder);
         }
         else
         {
            ZlibCodec.alyl(ref this.decoder);
         }
         if (this.inputBufferHandle != IntPtr.Zero)
         {
            Marshal.FreeHGlobal(this.inputBufferHandle);
            this.inputBufferHandle = IntPtr.Zero;
         }
         // Native release runs once. A later Dispose skips it, and the base-stream block below
         // runs at most once because it nulls baseStream.
         this.disposed = true;
      }
      // From the finalizer, disposing is false, so the base stream is left alone there.
      if (disposing && !this.leaveOpen && this.baseStream != null)
      {
         this.baseStream.Dispose();
         this.baseStream = null;
      }
      base.Dispose(disposing);
   }

   public override void Flush()
   {
      this.EnsureNotDisposed();
      this.FlushEncoder(false);
   }

   private void FlushEncoder(bool finish)
   {
      if (this.mode != System.IO.Compression.CompressionMode.Compress)
      {
         return;
      }
      // When amdr reports true, no flush call is made.
      if (ZlibCodec.amdr(ref this.encoder))
      {
         return;
      }
      ZlibCodec.FlushMode flushMode = (finish ? ZlibCodec.FlushMode.cmw : ZlibCodec.FlushMode.cmu);
      byte[] empty = new byte[0];
      // An empty input with a flush mode only pushes out what the encoder holds. The mode is the
      // finishing one for Dispose and the plain one for Flush.
      this.aeky(empty, 0, 0, flushMode);
   }

   public override long Seek(long offset, System.IO.SeekOrigin origin)
   {
      throw new NotSupportedException();
   }

   public override void SetLength(long value)
   {
      throw new NotSupportedException();
   }

   private void ValidateArguments(byte[] buffer, int offset, int count)
   {
      if (buffer == null)
      {
         throw new ArgumentNullException(StringTable.GetString(1523554521));
      }
      if (offset < 0)
      {
         throw new ArgumentOutOfRangeException(StringTable.GetString(1523554498));
      }
      if (count < 0)
      {
         throw new ArgumentOutOfRangeException(StringTable.GetString(1523554487));
      }
      // Written as a subtraction. For example, length 10, offset 8 and count 3 give 2 < 3, which
      // throws.
      if (buffer.Length - offset < count)
      {
         throw new ArgumentException(StringTable.GetString(1523554488));
      }
   }

   public override void Write(byte[] buffer, int offset, int count)
   {
      // Mode is checked before disposal, so a decompressing stream reports
      // InvalidOperationException even after Dispose.
      if (this.mode != System.IO.Compression.CompressionMode.Compress)
      {
         throw new System.InvalidOperationException(StringTable.GetString(1523555270));
      }
      this.EnsureNotDisposed();
      this.ValidateArguments(buffer, offset, count);
      this.aeky(buffer, offset, count, ZlibCodec.FlushMode.cmr);
   }

   public override bool CanRead
   {
      get
      {
         // baseStream becomes null only when Dispose released it. With leaveOpen set it is kept,
         // and this still reflects the wrapped stream.
         if (this.baseStream == null)
         {
            return false;
         }
         return (System.IO.Compression.CompressionMode.Decompress == this.mode && this.baseStream.CanRead);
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
         if (this.baseStream == null)
         {
            return false;
         }
         return (System.IO.Compression.CompressionMode.Compress == this.mode && this.baseStream.CanWrite);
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

   private void EnsureNotDisposed()
   {
      // A released base stream raises the message-bearing exception. The plain one covers disposal
      // with leaveOpen set.
      if (this.baseStream == null)
      {
         throw new ObjectDisposedException(null, StringTable.GetString(1523555223));
      }
      if (this.disposed)
      {
         throw new ObjectDisposedException(null);
      }
   }
}
