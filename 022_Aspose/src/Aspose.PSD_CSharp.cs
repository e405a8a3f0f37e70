/*
 * Holds helper types for PSD processing. A layer resource loader recognizes a block by an
 * eight-byte header and reads a length-prefixed, versioned payload. A pixel writer stores each
 * incoming rectangle transposed and flipped, either into an in-memory list or into a stream of
 * four-byte values. A write-only stream passes written bytes through a compression state object
 * into a base stream, optionally updating a CRC. The remaining types are data holders, constant
 * tables and constructors that forward to their base classes.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Multithreading;

internal sealed class RasterPixelCache
    {
        /// <summary>
        /// The dictionary, the lock object and the single instance are static, so every use of the
        /// cache shares the same ones.
        /// </summary>
        private static readonly Dictionary<RasterImage, TileOffset> offsetsByImage = new Dictionary<RasterImage, TileOffset>();
        private static readonly object syncRoot = new object();
        private static RasterPixelCache instance = new RasterPixelCache();

        /// <summary>
        /// Wraps a partial ARGB32 loader together with its source image. It implements the same
        /// interface, so it can be used wherever the inner loader would be.
        /// </summary>
        internal sealed class PixelLoaderProxy : IPartialArgb32PixelLoader
        {
            private readonly IPartialArgb32PixelLoader innerLoader;

            private readonly RasterImage image;

            public PixelLoaderProxy(RasterImage sourceImage, IPartialArgb32PixelLoader loader)
            {
                innerLoader = loader;
                image = sourceImage;
            }

            public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
            {
                // Passes the proxy itself and all four arguments to the dynamic invoker in an
                // object array. The rectangle and point structs are boxed into that array.
                DynamicInvoker.t().abpj(
                    DynamicInvoker.qen(),
                    "8PDoT8OuK8",
                    new object[] { this, pixelsRectangle, pixels, start, end });
            }
        }

        internal struct TileOffset
        {
            public int OffsetX;
            public int OffsetY;
        }
    }
/// <summary>
/// Base for palette-driven image data. The constructor that takes no palette leaves the palette
/// null, the scaled factor at zero and the transparent index at -1.
/// </summary>
internal abstract class PaletteBasedImage : ImageDataBase
    {
        private readonly int scaledFactor;
        private readonly IColorPalette palette;
        /// <summary>
        /// The value -1 stays in place unless the palette constructor supplies an index.
        /// </summary>
        private readonly int transparentIndex = -1;
        private int cachedIndex = -1;
        private int rowIndex;
        private int rowCount;
        private int[] rowBuffer;
        private int bufferPosition;
        private bool isInitialized;
        private int pixelCount;

        protected PaletteBasedImage(int size, ChunkKind kind)
            : base(size, kind)
        {
        }

        protected PaletteBasedImage(int size, ChunkKind kind, int factor, IColorPalette colorPalette, int transparentColorIndex)
            : base(size, kind)
        {
            // The accepted range is 0 to 1000 inclusive. A value outside it throws before any
            // field is set.
            if (factor < 0 || factor > 1000)
            {
                throw new ArgumentException(StringTable.szd(1625572123));
            }

            // Stored multiplied by ten. For example, a factor of 1000 is kept as 10000 and a
            // factor of 25 as 250.
            scaledFactor = factor * 10;
            palette = colorPalette;
            transparentIndex = transparentColorIndex;
        }

        /// <summary>
        /// Each subclass supplies the handling for one row of palette data.
        /// </summary>
        protected abstract void ProcessPaletteRow(int row);

        internal struct ChannelShorts
        {
            public short Red;
            public short Green;
            public short Blue;
        }

        internal struct WideSampleRecord
        {
            public int Width;
            public int Height;
            public ulong Checksum;
        }
    }
internal sealed class ResourceAolDerived : IdTableBase
    {
    }
internal sealed class NamedDfcItem : NamedEntry
    {
        public NamedDfcItem(string name)
            : base(name)
        {
        }
    }
internal sealed class TypedLongRecord : ValueNodeBase
    {
        private long value;

        /// <summary>
        /// Passes 13 to the base constructor. Both constructors reach it, because the one that
        /// takes a value chains here first.
        /// </summary>
        public TypedLongRecord()
            : base(13)
        {
        }

        public TypedLongRecord(long initialValue)
            : this()
        {
            value = initialValue;
        }
    }
/// <summary>
/// The private constructor stops instances from being created, so the members are used only as
/// static values.
/// </summary>
[ConstantsMarker]
internal sealed class FormatConstants3
    {
        private FormatConstants3()
        {
        }

        public static readonly string FirstLabel = StringTable.szd(1625565656);

        /// <summary>
        /// Built from the same string table key as FirstLabel, so both labels hold the same text.
        /// </summary>
        public static readonly string SecondLabel = StringTable.szd(1625565656);

        public static readonly string ThirdLabel = StringTable.szd(1625565652);

        public static readonly int FirstSize = 26;

        public static readonly int SecondSize = 11;
    }
internal sealed class TiffSaveAdapter : TiffSaverBase, IByteTransform
    {
        public TiffSaveAdapter(TiffOptions options)
            : base(options)
        {
        }

        public TiffSaveAdapter(TiffOptions options, int width, int height)
            : base(options, width, height)
        {
        }
    }
internal sealed class DndDerivedStub : ProcessorBase2
    {
    }
internal sealed class FloatRectangleHolder : RasterEffectBase
    {
        private RectangleF bounds;
    }
internal sealed class CmlsLayerResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
    {
        /// <summary>
        /// Reads eight bytes from the container's current position. If fewer than eight are read,
        /// the method returns false without comparing anything. Otherwise both four-byte integers
        /// must equal fixed values.
        /// </summary>
        public bool CanLoad(StreamContainer container, int resourceLength)
        {
            bool canLoad = false;
            byte[] header = new byte[8];
            if (container.Read(header) == 8)
            {
                int signature = ByteReader.ReadInt32(header, 0);
                int key = ByteReader.ReadInt32(header, 4);
                canLoad = signature == 943868237 && 1668115571 == key;
            }

            return canLoad;
        }

        public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(StreamContainer container, int resourceLength)
        {
            // Skips the eight-byte header that CanLoad checked, no matter where the stream was
            // positioned before.
            container.Seek(8L, SeekOrigin.Begin);
            // The payload length is the integer at offset 4 of the next eight bytes read.
            int dataLength = ByteReader.ReadInt32(TextEncodingHolder2.ypc(container, 8L), 4);
            long dataStart = container.Position;
            byte[] data = TextEncodingHolder2.ypc(container, dataLength);
            // Rewinds to the start of the payload, so the version is taken from the first four
            // bytes of the data that was just read.
            container.Seek(dataStart, SeekOrigin.Begin);
            int version = ByteReader.ReadInt32(TextEncodingHolder2.ypc(container, 4L), 0);
            // Version 16 is accepted for any payload length. Version 1 is accepted only when the
            // payload is exactly 16 bytes. Any other version throws.
            if (version != 16)
            {
                if (version != 1 || data.Length != 16)
                {
                    throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.szd(1625635039));
                }
            }

            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.CmlsResource resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.CmlsResource(data);
            // Leaves the container just past the payload, ready for whatever is read next.
            container.Seek(dataStart + data.Length, SeekOrigin.Begin);
            return resource;
        }
    }
internal sealed class DefaultAhjHandler : HandlerBase
    {
    }
internal sealed class BottomUpPixelWriter : SizedBitmapBase
    {
        public BottomUpPixelWriter(int width, int height)
            : base(new Size(width, height))
        {
        }

        /// <summary>
        /// Stores source pixel (x, y) at destination line totalHeight - x - 1, at column y of that
        /// line. For example, with height 4 and width 3, the pixel at x=1 and y=2 lands at index
        /// (4-1-1)*3+2 = 8.
        /// </summary>
        public override void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            int column;
            int row;
            int rowIndex;
            int columnIndex;
            int rectWidth;
            int totalHeight = this.aept().Height;
            int totalWidth = this.aept().Width;
            rectWidth = pixelsRectangle.Width;
            int rectHeight = pixelsRectangle.Height;
            int top = pixelsRectangle.Top;
            int left = pixelsRectangle.Left;
            IList<int> buffer = this.pkj();
            int pixelIndex;
            // When a list is available, pixels go into it directly. Otherwise each one is written
            // into the stream.
            if (buffer != null)
            {
                for (column = 0; column < rectWidth; column++)
                {
                    // The line depends only on the source column, so it is worked out once for
                    // each column and reused for every row of that column.
                    int lineOffset = (totalHeight - (column + left) - 1) * totalWidth;
                    for (row = 0; row < rectHeight; row++)
                    {
                        int y = row + top;
                        // The source pixels are stored row-major with stride rectWidth, so the
                        // index is column + row * rectWidth.
                        buffer[y + lineOffset] = pixels[column + (row * rectWidth)];
                    }
                }

                return;
            }

            else
            {
                pixelIndex = 0;
                for (rowIndex = 0; rowIndex < rectHeight; rowIndex++)
                {
                    int y = rowIndex + top;
                    for (columnIndex = 0; columnIndex < rectWidth; columnIndex++)
                    {
                        int lineOffset = (totalHeight - (columnIndex + left) - 1) * totalWidth;
                        // Each pixel takes four bytes in the stream, so the list index is
                        // multiplied by 4. Index 8 from the example above becomes byte offset 32.
                        int position = (y + lineOffset) * 4;
                        this.aeps().Seek(position, SeekOrigin.Begin);
                        // Pixels are read sequentially here because the loops go row by row, which
                        // matches the source layout.
                        this.aeps().Write(BitConverter.GetBytes(pixels[pixelIndex++]), 0, 4);
                    }
                }
            }
        }
    }
internal sealed partial class CompressingStreamWrapper : System.IO.Stream
    {
        protected internal byte[] OutputBuffer;
        protected internal System.IO.Stream BaseStream;
        protected internal int BufferSize = 8192;
        private readonly Crc32Calculator crc;
        private readonly bool leaveOpen;
        private readonly int compressionLevel;
        private readonly bool computeCrc;
        private bool disposed;
        private DeflateState deflateState;

        /// <summary>
        /// The CRC calculator is created only when a CRC is requested. Write checks for null before
        /// updating it.
        /// </summary>
        public CompressingStreamWrapper(System.IO.Stream stream, int level, bool calculateCrc, bool keepOpen)
        {
            BaseStream = stream;
            leaveOpen = keepOpen;
            compressionLevel = level;
            computeCrc = calculateCrc;
            if (computeCrc)
            {
                crc = new Crc32Calculator();
            }
        }

        public override bool CanRead
        {
            get
            {
                return false;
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
                return BaseStream.CanWrite;
            }
        }

        public override long Length
        {
            get
            {
                return BaseStream.Length;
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

        /// <summary>
        /// Returns at once once BaseStream is null, so calling Close again does nothing.
        /// </summary>
        public override void Close()
        {
            if (BaseStream == null)
            {
                return;
            }

            try
            {
                acoe();
            }
            finally
            {
                // The finally block releases the state, and closes the base stream unless
                // leaveOpen was set, even when the call in the try block throws.
                if (acoc() != null)
                {
                    deflateState.yef();
                }

                if (!leaveOpen)
                {
                    BaseStream.Close();
                }

                // Clearing the reference is what marks the wrapper as closed for later Close and
                // Dispose calls.
                BaseStream = null;
            }
        }

        public override void Flush()
        {
            BaseStream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            BaseStream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // The CRC is updated before the zero-count check, so an empty write still reaches the
            // CRC calculator.
            if (crc != null)
            {
                crc.wkv(buffer, offset, count);
            }

            if (count == 0)
            {
                return;
            }

            InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
            // The caller's buffer, offset and count become the input for the state object. The
            // loop below keeps calling it until that input is used up.
            acoc().ydq = buffer;
            deflateState.ydr = offset;
            deflateState.yds = count;
            bool done;
            do
            {
                // Checks the thread's interrupt monitor on every pass, so a long write can be
                // cancelled between chunks.
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new Aspose.PSD.CoreExceptions.OperationInterruptedException(StringTable.szd(1625559686));
                }

                // Every pass hands over a fresh output buffer, starting at offset 0 with its full
                // length free.
                deflateState.ydu = acod();
                deflateState.ydv = 0;
                deflateState.ydw = OutputBuffer.Length;
                int result = deflateState.yee(false);
                // Only result codes 0 and 1 continue. Any other code throws.
                if (result != 0 && result != 1)
                {
                    throw new Aspose.PSD.CoreExceptions.CompressorException(StringTable.szd(1625573341));
                }

                // The number of bytes written is the buffer length minus the space still free. For
                // example, an 8192-byte buffer with 8000 bytes free writes 192 bytes.
                BaseStream.Write(OutputBuffer, 0, OutputBuffer.Length - deflateState.ydw);
                // Stops once all input is used and the last pass left space in the output buffer.
                // A completely full buffer forces another pass, because more output may still be
                // waiting.
                done = deflateState.yds == 0 && deflateState.ydw != 0;
            }
            while (!done);
        }

        protected override void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls do nothing. Close runs only for
            // disposing calls while the base stream is still open.
            if (!disposed)
            {
                if (disposing && BaseStream != null)
                {
                    Close();
                }

                disposed = true;
            }
        }
    }
