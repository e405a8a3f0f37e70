namespace ZenviNor
{
    using System;
    using System.IO;

    /// <summary>
    /// Reads and writes a stream it holds; an internal stream (one the container was given to own) is closed with
    /// the container. Subclasses such as CompositeStream replace the reading and writing members.
    /// </summary>
    public class StreamContainer : IDisposable
    {
        private readonly Stream stream;
        private readonly bool isInternalStream;
        private readonly object syncRoot = new object();
        private bool disposed;

        /// <summary>
        /// A container over a new memory stream of its own.
        /// </summary>
        public StreamContainer()
            : this(new MemoryStream(), true)
        {
        }

        public StreamContainer(Stream stream)
            : this(stream, false)
        {
        }

        public StreamContainer(Stream stream, bool isInternalStream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            this.stream = stream;
            this.isInternalStream = isInternalStream;
        }

        public StreamContainer(Stream stream, long position, bool isInternalStream)
            : this(stream, isInternalStream)
        {
            stream.Position = position;
        }

        public virtual Stream Stream
        {
            get { return this.stream; }
        }

        public object SyncRoot
        {
            get { return this.syncRoot; }
        }

        public bool Disposed
        {
            get { return this.disposed; }
        }

        public bool IsStreamDisposedOnClose
        {
            get { return this.isInternalStream; }
        }

        public virtual long Position
        {
            get { return this.stream.Position; }
            set { this.stream.Position = value; }
        }

        public virtual long Length
        {
            get { return this.stream.Length; }
            set { this.stream.SetLength(value); }
        }

        public virtual bool CanRead
        {
            get { return this.stream.CanRead; }
        }

        public virtual bool CanSeek
        {
            get { return this.stream.CanSeek; }
        }

        public virtual bool CanWrite
        {
            get { return this.stream.CanWrite; }
        }

        public virtual int Read(byte[] buffer, int offset, int count)
        {
            return this.stream.Read(buffer, offset, count);
        }

        public virtual int Read(byte[] buffer)
        {
            return this.Read(buffer, 0, buffer.Length);
        }

        public virtual int ReadByte()
        {
            return this.stream.ReadByte();
        }

        public virtual void Write(byte[] buffer, int offset, int count)
        {
            this.stream.Write(buffer, offset, count);
        }

        public virtual void Write(byte[] buffer)
        {
            this.Write(buffer, 0, buffer.Length);
        }

        public virtual void WriteByte(byte value)
        {
            this.stream.WriteByte(value);
        }

        public virtual long Seek(long offset, SeekOrigin origin)
        {
            return this.stream.Seek(offset, origin == SeekOrigin.Begin ? System.IO.SeekOrigin.Begin : origin == SeekOrigin.End ? System.IO.SeekOrigin.End : System.IO.SeekOrigin.Current);
        }

        /// <summary>
        /// Goes back to the start of the stream.
        /// </summary>
        public virtual void SeekBegin()
        {
            this.Seek(0, SeekOrigin.Begin);
        }

        public virtual void Flush()
        {
            this.stream.Flush();
        }

        /// <summary>
        /// The whole stream's bytes, read from its start; the position is kept.
        /// </summary>
        public virtual byte[] ToBytes()
        {
            return this.ToBytes(0, this.Length);
        }

        /// <summary>
        /// count bytes from offset; the position is kept.
        /// </summary>
        public virtual byte[] ToBytes(long offset, long count)
        {
            long position = this.Position;
            byte[] bytes = new byte[count];
            this.Position = offset;
            int read = 0;
            while (read < bytes.Length)
            {
                int n = this.Read(bytes, read, bytes.Length - read);
                if (n <= 0)
                    break;
                read += n;
            }
            this.Position = position;
            return bytes;
        }

        /// <summary>
        /// Copies the whole content, from its start, into the stream.
        /// </summary>
        public virtual void Save(Stream stream)
        {
            this.SeekBegin();
            this.Save(stream, 81920, this.Length);
        }

        /// <summary>
        /// Copies up to length bytes from the current position into the stream, bufferSize bytes at a time.
        /// </summary>
        public virtual void Save(Stream stream, int bufferSize, long length)
        {
            this.VerifyNotDisposed();
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (bufferSize <= 0)
                throw new ArgumentOutOfRangeException("bufferSize");
            this.BeforeSave(stream);
            byte[] buffer = new byte[Math.Min(bufferSize, length)];
            int read;
            while (length > 0 && (read = this.Read(buffer, 0, (int)Math.Min(buffer.Length, length))) > 0)
            {
                stream.Write(buffer, 0, read);
                length -= read;
            }
        }

        public void Dispose()
        {
            if (this.disposed)
                return;
            this.disposed = true;
            if (this.isInternalStream)
            {
                this.BeforeStreamDisposed();
                this.DisposeStream();
            }
        }

        protected virtual void DisposeStream()
        {
            this.stream.Dispose();
        }

        protected virtual void BeforeSave(Stream stream)
        {
        }

        protected virtual void BeforeStreamDisposed()
        {
        }

        protected void VerifyNotDisposed()
        {
            if (this.disposed)
                throw new ObjectDisposedException(this.GetType().Name);
        }
    }
}
