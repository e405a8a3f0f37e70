/*
 * Presents a window of an inner stream that begins at the inner stream's position when the wrapper
 * is created. Positions are shifted by that start. A positive fixed length bounds Length and
 * reads, while a length of 0 or less means the window runs to the inner stream's end.
 */
using System;
using System.IO;

internal sealed class SubStream : Stream
{
      private readonly Stream innerStream;

      private readonly long fixedLength;

      private readonly long startPosition;

      public SubStream(Stream stream, long length)
      {
            this.innerStream = stream;
            this.fixedLength = length;
            this.startPosition = stream.Position;
      }

      public sealed override bool CanRead
      {
            get
            {
                  return this.innerStream.CanRead;
            }
      }

      public sealed override bool CanSeek
      {
            get
            {
                  return this.innerStream.CanSeek;
            }
      }

      public sealed override bool CanWrite
      {
            get
            {
                  return this.innerStream.CanWrite;
            }
      }

      public sealed override long Length
      {
            get
            {
                  long length;
                  if (this.fixedLength > 0L)
                  {
                        length = this.fixedLength;
                  }
                  else
                  {
                        // With no fixed length, an inner stream of 500 bytes and a start of 100
                        // give a Length of 400.
                        length = this.innerStream.Length - this.startPosition;
                  }
                  return length;
            }
      }

      public sealed override long Position
      {
            get
            {
                  return this.innerStream.Position - this.startPosition;
            }
            set
            {
                  // Setting Position moves the shared inner stream, so other users of that stream
                  // see the change.
                  this.innerStream.Position = value + this.startPosition;
            }
      }

      public sealed override void Flush()
      {
            this.innerStream.Flush();
      }

      public sealed override long Seek(long offset, SeekOrigin origin)
      {
            switch (origin)
            {
                  case SeekOrigin.Begin:
                        this.Position = offset;
                        break;
                  case SeekOrigin.End:
                        // End-relative seeks use this window's Length, not the inner stream's.
                        this.Position = this.Length + offset;
                        break;
                  case SeekOrigin.Current:
                        this.Position += offset;
                        break;
                  default:
                        throw new NotSupportedException();
            }
            return this.Position;
      }

      public sealed override void SetLength(long value)
      {
            if (this.fixedLength > 0L)
            {
                  // A fixed-length window cannot be resized; otherwise the inner stream is set to
                  // start plus value.
                  throw new NotSupportedException(StringTable.GetString(1523012499));
            }
            this.innerStream.SetLength(value + this.startPosition);
      }

      public sealed override int Read(byte[] buffer, int offset, int count)
      {
            if (this.Position + (long)count > this.Length)
            {
                  // Reads stop at the window's end: a start of 100, a length of 50 and a Position
                  // of 40 turn a 20-byte request into 10. At or past the end the count becomes 0.
                  count = (int)Math.Max(0L, this.Length - this.Position);
            }
            return this.innerStream.Read(buffer, offset, count);
      }

      public sealed override void Write(byte[] buffer, int offset, int count)
      {
            // Writes pass straight through, without the length check that Read applies.
            this.innerStream.Write(buffer, offset, count);
      }
}
