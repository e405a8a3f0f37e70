/*
 * Wraps another stream, passes each stream operation through, and keeps running totals of bytes
 * written and read. Only writes and reads change the totals; Seek, Position and SetLength do not,
 * so the write total counts bytes handed over rather than the stream's size. DiscardBytes lowers
 * the write total and repeats the same amount on an inner CountingStream, which keeps stacked
 * counters in step.
 */
using System;
using System.Diagnostics;
using System.IO;
namespace ZenbeMex
{
    internal sealed class CountingStream : System.IO.Stream
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly System.IO.Stream inner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long bytesWritten;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long bytesRead;
        public CountingStream(System.IO.Stream inner)
        {
            this.inner = inner;
        }
        public long GetBytesWritten()
        {
            return bytesWritten;
        }
        /// <summary>
        /// Example: outer total 10 over an inner CountingStream also at 10; DiscardBytes(4) leaves
        /// both at 6, and discarding more than was counted throws InvalidOperationException.
        /// </summary>
        public void DiscardBytes(long count)
        {
            bytesWritten -= count;
            if (bytesWritten < 0L)
            {
                throw new System.InvalidOperationException();
            }
            CountingStream innerCounter = inner as CountingStream;
            if (innerCounter != null)
            {
                innerCounter.DiscardBytes(count);
            }
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Adds the count actually returned, which may be below the requested count, or zero at
            // end of stream.
            int read = inner.Read(buffer, offset, count);
            bytesRead += read;
            return read;
        }
        public override void Write(byte[] buffer, int offset, int count)
        {
            inner.Write(buffer, offset, count);
            // Counted only after the inner write returns, so a write that throws adds nothing to
            // the total.
            bytesWritten += count;
        }
        public override bool CanRead
        {
            get
            {
                return inner.CanRead;
            }
        }
        public override bool CanSeek
        {
            get
            {
                return inner.CanSeek;
            }
        }
        public override bool CanWrite
        {
            get
            {
                return inner.CanWrite;
            }
        }
        public override void Flush()
        {
            inner.Flush();
        }
        public override long Length
        {
            get
            {
                return inner.Length;
            }
        }
        public override long Position
        {
            get
            {
                return inner.Position;
            }
            set
            {
                inner.Seek(value, System.IO.SeekOrigin.Begin);
            }
        }
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            return inner.Seek(offset, origin);
        }
        public override void SetLength(long value)
        {
            inner.SetLength(value);
        }
    }
}
