namespace SelneNo.Sources
{
    using System.IO;

    using SelneNo.IO;

    /// <summary>
    /// Encapsulates the stream container source.
    /// </summary>
    /// <seealso cref="SelneNo.Source" />
    [Configuration(FormatKind.Standard)]
    public sealed class StreamSource : Source
    {
        /// <summary>
        /// The dispose stream flag
        /// </summary>
        [Serialized(Order = 1)]
        private bool disposeStream;

        /// <summary>
        /// The stream
        /// </summary>
        private Stream stream;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamSource"/> class.
        /// </summary>
        [DefaultConstructor]
        public StreamSource():this(new MemoryStream(), true)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamSource"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public StreamSource(Stream stream) : this(stream, false)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamSource"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="disposeStream">if set to <c>true</c> [dispose stream].</param>
        public StreamSource(Stream stream, bool disposeStream)
        {
            this.stream = stream;
            this.disposeStream = disposeStream;
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        public Stream Stream
        {
            get { return this.stream; }
        }

        /// <summary>
        /// Gets a value indicating whether the stream is disposed with the container.
        /// </summary>
        public bool DisposeStream
        {
            get { return this.disposeStream; }
        }

        /// <summary>
        /// Gets or sets the memory stream bytes.
        /// </summary>
        [Serialized(Order = 2)]
        private byte[] MemoryStreamBytes
        {
            get
            {
                MemoryStream memoryStream = this.stream as MemoryStream;
                if (memoryStream != null)
                {
                    // Memory-backed content is captured by value through ToArray, so it can be
                    // serialized and rebuilt without the original stream object.
                    return memoryStream.ToArray();
                }

                RecoverableStream recoverable = this.stream as RecoverableStream;
                if (recoverable != null)
                {
                    memoryStream = recoverable.GetInnerStream() as MemoryStream;
                    if (memoryStream != null)
                    {
                        return memoryStream.ToArray();
                    }
                }

                // Null here means the stream is not memory-backed; StreamValue then carries it
                // instead, so exactly one of the two serialized members is non-null.
                return null;
            }

            set
            {
                if (value != null)
                {
                    // The flag is passed as the MemoryStream writable argument, so a restored
                    // buffer is writable only when the source owns its stream.
                    this.stream = new MemoryStream(value, this.disposeStream);
                    RecoverableStream recoverable;
                    // When the stream is already tracked, only its reference count is raised;
                    // otherwise the cache wraps it, so either way the field ends up holding the
                    // recoverable wrapper.
                    if (RecoverableStream.TryFindRecoverable(this.stream, out recoverable))
                    {
                        recoverable.AddReference();
                    }
                    else
                    {
                        recoverable = ImageStreamCache.GetInstance().Acquire(this.stream);
                    }

                    this.stream = recoverable;
                }
            }
        }

        /// <summary>
        /// Gets or sets the stream value when it is not backed by memory.
        /// </summary>
        [Serialized(Order = 3)]
        private Stream StreamValue
        {
            get
            {
                // Memory-backed streams, plain or wrapped, are already written as bytes, so null
                // is returned here to avoid storing them twice.
                if (this.stream is MemoryStream)
                {
                    return null;
                }

                RecoverableStream recoverable = this.stream as RecoverableStream;
                if (recoverable != null && recoverable.GetInnerStream() is MemoryStream)
                {
                    return null;
                }

                return this.stream;
            }

            set
            {
                // A MemoryStream is ignored because MemoryStreamBytes restores memory content,
                // which is serialized earlier by its Order.
                if (value != null && !(value is MemoryStream))
                {
                    this.stream = value;
                }
            }
        }

        /// <summary>
        /// Replaces the stream.
        /// </summary>
        /// <param name="newStream">The new stream.</param>
        internal void ReplaceStream(Stream newStream)
        {
            // The dispose flag is left unchanged, so ownership rules carry over to the new stream.
            this.stream = newStream;
        }

        /// <summary>
        /// Gets and opens the stream container from stream.
        /// </summary>
        /// <returns></returns>
        public override StreamContainer GetStreamContainer()
        {
            // Each call makes a new container around the same stream and shares the dispose flag,
            // so with the flag set, disposing one container also closes the stream for the others.
            return new StreamContainer(this.stream, this.disposeStream);
        }
    }
}
