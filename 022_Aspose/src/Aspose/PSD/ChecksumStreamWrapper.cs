/*
 * Wraps a stream in a DeflateEncoder set up with gzip framing and forwards reads, writes and
 * flushes to it. Seeking, Length, SetLength and setting Position all throw. A write made while the
 * encoder's mode is still undefined first emits a header, and the byte count EmitHeader returns is
 * added to the reported position. The first read copies the file name and comment held by the
 * encoder into this wrapper. Read, Write, Flush, CanRead and CanWrite throw
 * ObjectDisposedException once disposed is set.
 */
using System;
using System.IO;
namespace Aspose.PSD
{
    internal sealed partial class ChecksumStreamWrapper : Stream, IDisposable
    {
        /// <summary>
        /// Header size returned by EmitHeader; in writer mode, Position adds it to the compressed
        /// output total.
        /// </summary>
        private int headerByteCount;

        internal DeflateEncoder innerStream;

        private bool disposed;

        /// <summary>
        /// Makes the copy of the gzip file name and comment happen on the first Read only.
        /// </summary>
        private bool firstReadDone;

        private string comment;

        private string fileName;

        private int crc;

        /// <summary>
        /// Each shorter overload calls the four-argument constructor, using
        /// CompressionLevel.Default and leaveOpen false where those are not given.
        /// </summary>
        public ChecksumStreamWrapper(Stream stream, IStreamSink mode) : this(stream, mode, CompressionLevel.Default, false)
        {
        }

        public ChecksumStreamWrapper(Stream stream, IStreamSink mode, CompressionLevel level) : this(stream, mode, level, false)
        {
        }

        public ChecksumStreamWrapper(Stream stream, IStreamSink mode, bool leaveOpen) : this(stream, mode, CompressionLevel.Default, leaveOpen)
        {
        }

        private DateTime lastModified = DateTime.MinValue;

        public ChecksumStreamWrapper(Stream stream, IStreamSink mode, CompressionLevel level, bool leaveOpen)
        {
            // Only the encoder is created here; fileName, comment and lastModified keep their
            // defaults until they are set.
            innerStream = new DeflateEncoder(stream, mode, level, StreamFlags.Gzip, leaveOpen);
        }

        /// <summary>
        /// The Unix epoch, midnight on 1 January 1970, built with the invariant culture's calendar.
        /// </summary>
        internal static DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.Globalization.CultureInfo.InvariantCulture.Calendar);

        internal static System.Text.Encoding defaultEncoding = Initializer.GetEncoding(StringTable.GetString(1625712978));

        public override void Close()
        {
            // Close takes the same dispose-and-suppress path as Dispose().
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override bool CanRead
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(StringTable.GetString(1625712963));
                }
                return innerStream.baseStream.CanRead;
            }
        }

        public override bool CanSeek
        {
            get
            {
                // Always false, in line with Seek, SetLength and the Position setter, which all
                // throw.
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(StringTable.GetString(1625712963));
                }
                return innerStream.baseStream.CanWrite;
            }
        }

        public override void Flush()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(StringTable.GetString(1625712963));
            }
            innerStream.Flush();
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
                // In writer mode this reports compressed bytes produced plus the header; for
                // example, 100 bytes out after a 10-byte header gives 110.
                if (innerStream.mode == DeflateEncoder.StreamMode.Writer)
                {
                    return innerStream.codec.GetTotalBytesOut() + headerByteCount;
                }
                // In reader mode this reports compressed bytes consumed plus the gzip header size
                // recorded by the encoder; when neither mode is set it reports 0.
                if (innerStream.mode == DeflateEncoder.StreamMode.Reader)
                {
                    return innerStream.codec.GetTotalBytesIn() + innerStream.gzipHeaderByteCount;
                }
                return 0L;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(StringTable.GetString(1625712963));
            }
            // The name and comment are copied only after this read, so they reflect the encoder's
            // state once it has read from the stream.
            int n = innerStream.Read(buffer, offset, count);
            if (!firstReadDone)
            {
                firstReadDone = true;
                SetFileName(innerStream.gzipFileName);
                SetComment(innerStream.gzipComment);
            }
            return n;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(StringTable.GetString(1625712963));
            }
            // While the mode is undefined, only a compressing encoder may start writing; a
            // non-compressing one throws InvalidOperationException before any data is written.
            if (innerStream.mode == DeflateEncoder.StreamMode.Undefined)
            {
                if (innerStream.IsCompressing())
                {
                    headerByteCount = EmitHeader();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            innerStream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Hides Stream.Dispose and runs the same sequence as Close.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
