/*
 * Forwards every Stream member it overrides to the stream given at construction, so reads, writes,
 * seeks and Position changes act directly on that inner stream. Disposing the wrapper does
 * nothing. Code that disposes the wrapper, such as a using block or a reader that owns its stream,
 * therefore leaves the inner stream open for its owner.
 */
using System.IO;
internal sealed class InnerStreamWrapper : Stream
{
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   protected Stream InnerStream;

   public InnerStreamWrapper(Stream stream)
   {
      InnerStream = stream;
   }

   public override void Flush()
   {
      InnerStream.Flush();
   }

   public override long Seek(long offset, SeekOrigin origin)
   {
      return InnerStream.Seek(offset, origin);
   }

   public override void SetLength(long value)
   {
      InnerStream.SetLength(value);
   }

   public override int Read(byte[] buffer, int offset, int count)
   {
      return InnerStream.Read(buffer, offset, count);
   }

   public override void Write(byte[] buffer, int offset, int count)
   {
      InnerStream.Write(buffer, offset, count);
   }

   public override bool CanRead
   {
      get
      {
         return InnerStream.CanRead;
      }
   }

   public override bool CanSeek
   {
      get
      {
         return InnerStream.CanSeek;
      }
   }

   public override bool CanWrite
   {
      get
      {
         return InnerStream.CanWrite;
      }
   }

   public override long Length
   {
      get
      {
         return InnerStream.Length;
      }
   }

   public override long Position
   {
      get
      {
         return InnerStream.Position;
      }
      set
      {
         InnerStream.Position = value;
      }
   }

   /// <summary>
   /// Empty and with no base call, so the inner stream stays open and usable after the wrapper is
   /// disposed.
   /// </summary>
   protected override void Dispose(bool disposing)
   {
   }
}
