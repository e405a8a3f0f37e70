using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;


namespace SelneNo.Sources
{
    /// <summary>
    /// Represents stream source which represents existing stream.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class StreamSource : Source
    {
        /// <summary>
        /// Not readonly because the JSON setters below replace it on load.
        /// </summary>
        private Stream stream;


        /// <summary>
        /// Whether to dispose the stream.
        /// </summary>
        [JsonProperty(Order = 1)]
        private readonly bool disposeStream;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamSource" /> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="disposeStream">if set to <c>true</c> [dispose stream].</param>
        public StreamSource(Stream stream, bool disposeStream)
        {
            this.SetStream(stream);
            this.disposeStream = disposeStream;
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        public Stream Stream
        {
            get { return this.stream; }
        }

        internal void SetStream(Stream value)
        {
            this.stream = value;
        }

        /// <summary>
        /// Gets a value indicating whether to dispose stream.
        /// </summary>
        public bool DisposeStream
        {
            get { return this.disposeStream; }
        }

        /// <summary>
        /// Gets the serialization data.
        /// </summary>
        [JsonProperty(Order = 2)]
        [Browsable(false)]
        private byte[] SerializableMemoryStream
        {
            get
            {
                MemoryStream ms;
                var stream = Stream as MemoryStream;
                if (stream != null)
                {
                    ms = stream;
                    // ToArray copies the whole buffer, regardless of Position.
                    return ms.ToArray();
                }

                // Memory data wrapped one level deep is also written as bytes. Any other stream
                // gives null here and is written by SerializableStream instead.
                var wrapper = Stream as StreamWrapper;
                if (wrapper != null)
                {
                    ms = wrapper.GetInnerStream() as MemoryStream;
                    if (ms != null)
                    {
                        return ms.ToArray();
                    }
                }

                return null;
            }

            set
            {
                // Null means the data was written through SerializableStream, so the current
                // stream is kept.
                if (value == null)
                {
                    return;
                }

                // The dispose flag is passed as the writable argument, so the restored buffer
                // accepts writes only when it is true. disposeStream has Order 1, so it is written
                // before these bytes.
                this.SetStream(new MemoryStream(value, this.DisposeStream));
                StreamWrapper wrapper;
                if (StreamWrapper.TryUnwrap(this.Stream, out wrapper))
                {
                    wrapper.IncrementReferenceCount();
                }
                else
                {
                    // A stream that is not yet wrapped is registered with the shared cache, and
                    // the wrapper it returns becomes Stream.
                    wrapper = ImageStreamCache.GetInstance().LoadImage(this.Stream);
                }

                this.SetStream(wrapper);
            }
        }

        /// <summary>
        /// Gets the serialization data.
        /// </summary>
        [JsonProperty(Order = 3)]
        [Browsable(false)]
        private Stream SerializableStream
        {
            get
            {
                // Memory-backed data is already written as bytes, so null here keeps it from being
                // written twice.
                if (Stream is MemoryStream)
                {
                    return null;
                }

                var wrapper = Stream as StreamWrapper;
                if (wrapper != null && wrapper.GetInnerStream() is MemoryStream)
                {
                    return null;
                }

                return Stream;
            }

            set
            {
                // MemoryStream values are skipped because the byte array restores them.
                if (value != null && !(value is MemoryStream))
                {
                    this.SetStream(value);
                }
            }
        }

        /// <summary>
        /// Gets the stream container which provides the <see cref="T:System.IO.Stream" /> for image operations.
        /// </summary>
        /// <returns>
        /// The <see cref="T:SelneNo.Sources.StreamContainer" /> which provides the <see cref="T:System.IO.Stream" />
        /// for image operations.
        /// </returns>
        public override StreamContainer GetStreamContainer()
        {
            return new StreamContainer(this.Stream, this.DisposeStream);
        }
    }
}
