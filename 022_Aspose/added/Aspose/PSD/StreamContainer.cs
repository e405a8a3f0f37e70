using System;
using System.IO;

namespace Aspose.PSD
{
    /// <summary>
    /// Wraps a stream for the readers and writers of the library: reads, writes and seeks go to the stream.
    /// </summary>
    public class StreamContainer : DisposableObject
    {
        private readonly Stream stream;
        private readonly bool disposeStream;
        private readonly object syncRoot = new object();

        public StreamContainer(Stream stream) : this(stream, false)
        {
        }

        public StreamContainer(Stream stream, bool disposeStream)
        {
            this.stream = stream;
            this.disposeStream = disposeStream;
        }

        /// <summary>
        /// Gets the wrapped stream.
        /// </summary>
        public Stream Stream
        {
            get { return this.stream; }
        }

        /// <summary>
        /// Gets the object to lock on while the stream is used.
        /// </summary>
        public object SyncRoot
        {
            get { return this.syncRoot; }
        }

        /// <summary>
        /// Gets a value indicating whether the wrapped stream is disposed with this container.
        /// </summary>
        public bool IsStreamDisposedOnClose
        {
            get { return this.disposeStream; }
        }

        public bool CanRead
        {
            get { return this.stream.CanRead; }
        }

        public long Position
        {
            get { return this.stream.Position; }
            set { this.stream.Position = value; }
        }

        public long Length
        {
            get { return this.stream.Length; }
            set { this.stream.SetLength(value); }
        }

        public long Seek(long offset, SeekOrigin origin)
        {
            return this.stream.Seek(offset, (System.IO.SeekOrigin)origin);
        }

        /// <summary>
        /// Moves to the start of the stream.
        /// </summary>
        public void SeekBegin()
        {
            this.stream.Seek(0, System.IO.SeekOrigin.Begin);
        }

        public int Read(byte[] buffer)
        {
            return this.Read(buffer, 0, buffer.Length);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return this.stream.Read(buffer, offset, count);
        }

        /// <summary>
        /// Reads until count bytes are read or the stream ends; returns the number read.
        /// </summary>
        public int ReadChunked(byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int read = this.stream.Read(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    break;
                }

                total += read;
            }

            return total;
        }

        public int ReadByte()
        {
            return this.stream.ReadByte();
        }

        public void Write(byte[] buffer)
        {
            this.Write(buffer, 0, buffer.Length);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            this.stream.Write(buffer, offset, count);
        }

        public void WriteByte(byte value)
        {
            this.stream.WriteByte(value);
        }

        /// <summary>
        /// Returns the whole stream's bytes; the position is kept.
        /// </summary>
        public byte[] ToBytes()
        {
            return this.ToBytes(0, this.Length);
        }

        /// <summary>
        /// Returns length bytes from position; the stream's position is kept.
        /// </summary>
        public byte[] ToBytes(long position, long length)
        {
            lock (this.syncRoot)
            {
                long saved = this.stream.Position;
                try
                {
                    this.stream.Position = position;
                    byte[] result = new byte[length];
                    int read = this.ReadChunked(result, 0, result.Length);
                    if (read < result.Length)
                    {
                        Array.Resize(ref result, read);
                    }

                    return result;
                }
                finally
                {
                    this.stream.Position = saved;
                }
            }
        }

        protected override void ReleaseManagedResources()
        {
            if (this.disposeStream)
            {
                this.stream.Dispose();
            }

            base.ReleaseManagedResources();
        }
    }
}
