using System;
using System.IO;

namespace SelneNo
{
    /// <summary>
    /// Wraps a stream for the readers and writers of the library: reads, writes and seeks go to the stream, counted
    /// from the stream position the container starts at.
    /// </summary>
    public class StreamContainer : DisposableObject
    {
        private readonly Stream stream;
        private readonly long start;
        private readonly bool disposeStream;
        private readonly object syncRoot = new object();

        public StreamContainer(Stream stream) : this(stream, false)
        {
        }

        public StreamContainer(Stream stream, bool disposeStream) : this(stream, 0, disposeStream)
        {
        }

        public StreamContainer(Stream stream, long start, bool disposeStream)
        {
            this.stream = stream;
            this.start = start;
            this.disposeStream = disposeStream;
        }

        public Stream Stream
        {
            get { return this.stream; }
        }

        public object SyncRoot
        {
            get { return this.syncRoot; }
        }

        public bool IsStreamDisposedOnClose
        {
            get { return this.disposeStream; }
        }

        public bool CanRead
        {
            get { return this.stream.CanRead; }
        }

        public bool CanSeek
        {
            get { return this.stream.CanSeek; }
        }

        public bool CanWrite
        {
            get { return this.stream.CanWrite; }
        }

        public long Position
        {
            get { return this.stream.Position - this.start; }
            set { this.stream.Position = this.start + value; }
        }

        public long Length
        {
            get { return this.stream.Length - this.start; }
            set { this.stream.SetLength(this.start + value); }
        }

        public long Seek(long offset, SeekOrigin origin)
        {
            return this.Seek(offset, (System.IO.SeekOrigin)origin);
        }

        public long Seek(long offset, System.IO.SeekOrigin origin)
        {
            if (origin == System.IO.SeekOrigin.Begin)
            {
                offset += this.start;
            }

            return this.stream.Seek(offset, origin) - this.start;
        }

        public void SeekBegin()
        {
            this.stream.Position = this.start;
        }

        public int Read(byte[] buffer)
        {
            return this.Read(buffer, 0, buffer.Length);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return this.stream.Read(buffer, offset, count);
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

        public void Flush()
        {
            this.stream.Flush();
        }

        /// <summary>
        /// Copies the given number of bytes from the current position to the target.
        /// </summary>
        public void WriteTo(StreamContainer target, long length)
        {
            byte[] buffer = new byte[81920];
            while (length > 0)
            {
                int read = this.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
                if (read <= 0)
                {
                    break;
                }

                target.Write(buffer, 0, read);
                length -= read;
            }
        }

        /// <summary>
        /// Reads the whole content, keeping the current position.
        /// </summary>
        public byte[] ToBytes()
        {
            return this.ToBytes(0, this.Length);
        }

        /// <summary>
        /// Reads count bytes from the given position, keeping the current position.
        /// </summary>
        public byte[] ToBytes(long position, long count)
        {
            long saved = this.Position;
            try
            {
                this.Position = position;
                byte[] result = new byte[count];
                int done = 0;
                while (done < count)
                {
                    int read = this.Read(result, done, (int)(count - done));
                    if (read <= 0)
                    {
                        Array.Resize(ref result, done);
                        break;
                    }

                    done += read;
                }

                return result;
            }
            finally
            {
                this.Position = saved;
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
