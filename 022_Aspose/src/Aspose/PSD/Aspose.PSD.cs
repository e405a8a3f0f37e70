/*
 * Holds internal building blocks of a PSD imaging library: pixel loaders, a layer resource reader,
 * a chunked byte buffer, memory-mapped storage, an affine matrix and a comment block writer.
 * PartialPixelLoader and LayerPixelLoader both implement the partial ARGB32 loader interface and
 * take pixel rectangles through Process. PartialPixelLoader shifts and clips each rectangle before
 * handing it to an inner loader. LayerPixelLoader renders one layer with its masks and blending
 * over the pixels it receives. Most other types only hold state for code that fills or reads them,
 * and the two pixel converters derive from PixelConverterBase declared here.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.ImageFilters.FilterOptions;
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;

namespace Aspose.PSD
{
	internal sealed class ScaledFilterOptions : ImageSourceBase5

    {
        private float scaleX = 1f;
        private float scaleY = 1f;

        internal ScaledFilterOptions(ChannelSource source) : base(source)
        {
        }
    }
}
namespace Aspose.PSD
{
	internal abstract class FilterProcessorBase : DisposableObject, IMetadataHolder
    {
        /// <summary>
        /// Options given at construction, kept read-only so derived filters read the same instance
        /// for their whole lifetime.
        /// </summary>
        protected readonly FilterOptionsBase FilterOptions;
        private int passCount;
        private Cache cache;
        private Rectangle area;
        private double factor;
        private int[,] kernel;
        private PixelRegion2 region;

        protected FilterProcessorBase(FilterOptionsBase options)
        {
            // The options are stored as given, with no null or type check here; derived classes
            // such as MotionWienerOptionsFilter do their own validation.
            FilterOptions = options;
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class StreamBlock
    {
        private StreamReader2 reader;
        private ChunkTable chunks;
        private System.UInt32 offset;
        private System.Byte[] data;
        private System.UInt32 length;

        public StreamBlock()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class BoundsFilter : BoundsFilterBase
    {
        private RectangleF bounds;

        public BoundsFilter()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class TransformStage : LinkResourceLoader
    {
        public TransformStage()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class Argb32PixelConverter : PixelConverterBase

    {
        public Argb32PixelConverter()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class TypeRegistration : ResourceContainer
    {
        private RegisteredType registeredType;

        public TypeRegistration()
        {
            // Registers a single property descriptor in the inherited items collection, whose
            // getter and setter delegates read and write registeredType through GetRegisteredType
            // and SetRegisteredType.
            items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetRegisteredType), new System.Action<object>(SetRegisteredType), typeof(RegisteredType), new String[] { StringTable.Get(1625628482) }));
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class DefaultSettings : ISerializer
    {
        public DefaultSettings()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class CommandNode : CommandNodeBase
    {
        public CommandNode()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class PartialPixelLoader : DisposableObject, IPartialArgb32PixelLoader, IRegionLoader
    {
        /// <summary>
        /// Rectangle this loader serves, in the caller's coordinate space.
        /// </summary>
        private readonly Rectangle bounds;
        /// <summary>
        /// Shift added to every incoming rectangle, equal to image bounds minus requested bounds.
        /// </summary>
        private readonly Point offset;
        /// <summary>
        /// Chosen once in the constructor; when false, Process forwards rectangles straight to the
        /// inner loader.
        /// </summary>
        private readonly bool needsClipping;
        private IPartialArgb32PixelLoader innerLoader;
        private int processedCount;
        /// <summary>
        /// Starts at -1 so the first processed index can be told apart from index 0.
        /// </summary>
        private int lastIndex = -1;

        public PartialPixelLoader(RasterImage image, Rectangle bounds, IPartialArgb32PixelLoader loader, IColorPalette palette, bool clip)
        {
            var imageBounds = image.Bounds;
            // Worked example: image bounds at X=0 and requested bounds at X=10 give offsetX=-10,
            // so an incoming rectangle at X=10 is moved to X=0 in Process.
            var offsetX = imageBounds.X - bounds.X;
            var offsetY = imageBounds.Y - bounds.Y;
            offset = new Point(offsetX, offsetY);
            this.bounds = bounds;
            // Clipping is turned off whenever the requested bounds match the image bounds, even if
            // the caller asked for it, because there is nothing outside the image to cut away.
            needsClipping = imageBounds.Equals(bounds) ? false : clip;
            Initialize(image, bounds, loader, palette);
        }

        /// <summary>
        /// Convenience overload that never clips.
        /// </summary>
        public PartialPixelLoader(RasterImage image, Rectangle bounds, IPartialArgb32PixelLoader loader, IColorPalette palette) : this(image, bounds, loader, palette, false)
        {
        }

        public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            // The rectangle is a value copy, so moving it by the stored offset does not change the
            // caller's rectangle; the pixels array and the start and end points pass through
            // untouched.
            rectangle.X = rectangle.X + offset.X;
            rectangle.Y = rectangle.Y + offset.Y;
            if (needsClipping)
            {
                // The region is prepared from the already shifted rectangle, so clipping works in
                // the same coordinates the inner loader sees.
                PrepareRegion(rectangle);
                ProcessClipped(rectangle, pixels, start, end);
            }
            else
            {
                innerLoader.Process(rectangle, pixels, start, end);
            }
        }

        protected override void ReleaseManagedResources()
        {
            object[] args = new object[] { this };
            DynamicInvoker.Instance().Invoke(DynamicInvoker.CurrentMethod(), "85)fS8OuK<", args);
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class EmptyMarker
    {
        public EmptyMarker()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class LayerPixelLoader : IPartialArgb32PixelLoader
    {
        private readonly FileFormats.Psd.Layers.Layer layer;
        /// <summary>
        /// Loaders for nested layers, handed to LayerLoaderFactory so their output is part of this
        /// layer's rendering; may be null.
        /// </summary>
        private readonly LayerPixelLoader[] childLoaders;
        private readonly LayerContext2 context;
        /// <summary>
        /// Masks keyed by their position in the constructor's array, so a duplicate entry keeps its
        /// own slot instead of replacing an earlier one.
        /// </summary>
        private readonly Dictionary<int, LayerMaskData> masks;

        /// <summary>
        /// Convenience overload with no child loaders and no context; maskData may be left null.
        /// </summary>
        public LayerPixelLoader(FileFormats.Psd.Layers.Layer layer, FileFormats.Psd.Layers.LayerMaskData[] maskData = null) : this(layer, maskData, null, null)
        {
        }

        public LayerPixelLoader(FileFormats.Psd.Layers.Layer layer, FileFormats.Psd.Layers.LayerMaskData[] maskData, LayerPixelLoader[] childLoaders, LayerContext2 context)
        {
            this.layer = layer;
            this.childLoaders = childLoaders;
            this.context = context;
            masks = new Dictionary<int, LayerMaskData>();
            // A null mask array leaves the dictionary empty, so Process applies no masks.
            if (maskData != null)
            {
                for (int index = 0; index < maskData.Length; index++)
                {
                    masks[index] = maskData[index];
                }
            }
        }

        public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            // Wraps the incoming pixels and rectangle so the region, the pixel loaders and the
            // renderer all work on the same buffer.
            PixelsData source = new PixelsData(pixels, rectangle);
            PixelsData region;
            IBlendingLayer[] blendingLayers;
            PixelPipeline pipeline;
            List<IPartialArgb32PixelLoader> loaders;
            Rectangle area;
            // The area to render spans from start as left and top to end as right and bottom;
            // ExtractRegion returns the region's pixels and, through area, the rectangle actually
            // covered.
            region = ExtractRegion(source, Rectangle.FromLeftTopRightBottom(start.X, start.Y, end.X, end.Y), out area);
            // Masks are applied to the extracted region before blending, in dictionary order.
            ApplyMasks(region, layer, masks.Values, area);
            blendingLayers = LayerLoaderFactory.CreateBlendingLayers(layer);
            // The pipeline takes its blend settings from the layer and its bounds from the whole
            // source rectangle rather than from the extracted area.
            pipeline = new PixelPipeline(BlendOptions.FromLayer(layer), new BoundsHolder(source.Bounds), null, blendingLayers);
            try
            {
                // Loaders come from the pipeline, the blending layers, the masked region and any
                // child loaders, in the order the factory returns them.
                loaders = LayerLoaderFactory.CreateLoaders(pipeline, blendingLayers, region, layer, childLoaders);
                // A loader over the source pixels is added last so it is the final entry passed to
                // the renderer.
                loaders.Add(new PixelLoader(source.CreateLoader()));
                RegionRenderer.Render(source.Bounds, source.CreateArgb32Loader(), loaders.ToArray());
            }
            finally
            {
                // Disposed in finally so the pipeline is released even if creating the loaders or
                // rendering throws.
                pipeline.Dispose();
            }
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class ViewContext : ReaderBase2
    {
        public ViewContext(DataSource source) : base(source)
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class ColorIdTable : IdTableBase
    {
        private readonly Dictionary<string, int> ids;

        public ColorIdTable()
        {
            ids = new Dictionary<string, int>();
            // Adds a single fixed name-to-id entry; the id value has no meaning derivable from
            // this code.
            ids[StringTable.Get(1625652629)] = 4003;
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class ShapeBuilder
    {
        private readonly FontHandle font;
        private bool extended;
        /// <summary>
        /// Two separate growable buffers are created with the builder and are owned by it alone.
        /// </summary>
        private readonly GrowableBuffer firstBuffer = new GrowableBuffer();
        private readonly GrowableBuffer secondBuffer = new GrowableBuffer();

        public ShapeBuilder(FontHandle font, bool loadAll, bool extended)
        {
            this.font = font;
            this.extended = extended;
            // The non-short-circuit | means IsEmbedded is called even when loadAll is true.
            // Embedded fonts and callers asking for everything get every glyph; otherwise only the
            // glyph for U+FFFF is loaded up front.
            if (font.IsEmbedded() | loadAll)
            {
                LoadAllGlyphs();
            }
            else
            {
                LoadGlyph('\uFFFF');
            }
        }

        /// <summary>
        /// Convenience overload with extended turned off.
        /// </summary>
        public ShapeBuilder(FontHandle font, bool loadAll) : this(font, loadAll, false)
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class BoundaryNode : NodeBase
    {
        public BoundaryNode(NodeBase.NodeArgs args) : base(args)
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class ScaledTileGrid : ScanlineBase
    {
        private readonly double maxValue;
        private readonly IStreamReader reader;

        public ScaledTileGrid(int columns, int rows, int tileSize, Rectangle bounds, IStreamReader reader) : base(columns, rows, tileSize, bounds)
        {
            this.reader = reader;
            // Index 3 of the reader's bit depths sets the largest sample value: a depth of 8 gives
            // (1 << 8) - 1 = 255 and a depth of 16 gives 65535. The reader must report at least
            // four depths, or the array access throws.
            maxValue = (1 << reader.GetBitDepths()[3]) - 1;
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class FrameHeader
    {
        private byte marker;
        private int length;
        private ByteProvider provider;
        public FrameHeader()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class ProgressiveReader : FrameLoader
    {
        private readonly FrameDecoder decoder;
        private bool started;
        private Int32[] rows;

        public ProgressiveReader(int index, TiffStripDecoder stripDecoder, ILoadContext context, LoadOptions options, Rectangle bounds) : base(index, stripDecoder, context, options, bounds)
        {
            // The decoder gets the same index, strip decoder, context and options as the base
            // loader, but not the bounds.
            decoder = new FrameDecoder(context, index, stripDecoder, options);
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class MappedFileAccessor : TempFileBacking
    {
        /// <summary>
        /// Created lazily on the first accessor request and released in ReleaseManagedResources.
        /// </summary>
        private System.IO.MemoryMappedFiles.MemoryMappedFile mappedFile;

        public MappedFileAccessor(string path, long size) : base(path, size)
        {
        }

        public override IAccessor<T> CreateAccessorForValueTypes<T>(int count)
        {
            // Maps the backing file only when it is first needed, so a buffer that never hands out
            // an accessor never creates a mapping.
            if (this.GetMappedFile() == null)
            {
                Initialize();
            }

            // Each call returns a new accessor over the shared mapping, sized for count elements
            // of T.
            return new ValueTypeAccessor<T>(this, count);
        }

        protected override void ReleaseManagedResources()
        {
            if (this.GetMappedFile() != null)
            {
                // The mapping is disposed and then cleared, so a repeated release skips it, and a
                // later CreateAccessorForValueTypes call would map the file again.
                this.GetMappedFile().Dispose();
                this.SetMappedFile(null);
            }

            // Base cleanup runs after the mapping is closed, so the mapping is gone before the
            // base class handles the backing file.
            base.ReleaseManagedResources();
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class CfuStore : HostBase, IEntryHost<CodecFactoryBase>
    {
        /// <summary>
        /// Holds codec factory entries and is created empty with the store.
        /// </summary>
        private readonly EntryCollection<CodecFactoryBase> entries;
        private EventHandler<ProgressEventArgs> progressHandler;

        public CfuStore()
        {
            entries = new EntryCollection<CodecFactoryBase>();
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class FloatMatrixBuffer : ColorTransformBase
    {
        /// <summary>
        /// Nine float coefficients, all zero until filled.
        /// </summary>
        private float[] matrix = new float[9];
        private readonly ChannelBuffer[] channels = new ChannelBuffer[3];

        public FloatMatrixBuffer()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class ByteBuffer : System.Collections.Generic.IEnumerable<byte>, System.Collections.IEnumerable, ICloneable
    {
        /// <summary>
        /// Data split into separate arrays so the total length can be a long; chunk count and sizes
        /// come from GetChunkCount and GetChunkSize.
        /// </summary>
        private byte[][] chunks;
        private long length;

        public ByteBuffer(long length)
        {
            // Negative lengths are rejected here before ValidateLength applies its own checks.
            if (length < 0L)
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(1625682836), System.String.Format(StringTable.Get(1625682831), length));
            }

            ValidateLength(length);
            this.length = length;
            int chunkCount = GetChunkCount(length);
            chunks = new byte[chunkCount][];
            // Every chunk is allocated up front, so the buffer's full memory is reserved on
            // construction.
            for (int index = 0; index < chunkCount; index++)
            {
                int chunkSize = GetChunkSize(index, length);
                chunks[index] = new byte[chunkSize];
            }
        }

        /// <summary>
        /// The byte array's length sets the size, and bytes are copied only when there is at least
        /// one.
        /// </summary>
        public ByteBuffer(byte[] data) : this((long)data.Length)
        {
            if (data.Length != 0)
            {
                Copy(data, 0, this, 0L, data.Length);
            }
        }

        /// <summary>
        /// Each int takes four bytes, so an array of 3 ints gives a 12-byte buffer.
        /// </summary>
        public ByteBuffer(int[] data) : this((long)(data.Length * 4))
        {
            if (data.Length != 0)
            {
                int partSize = data.Length;
                // Copies the int array's raw bytes in four slices of data.Length bytes each. For 3
                // ints the slices start at byte 0, 3, 6 and 9, which together cover all 12 bytes.
                for (int part = 0; part < 4; part++)
                {
                    byte[] bytes = new byte[partSize];
                    System.Buffer.BlockCopy(data, partSize * part, bytes, 0, partSize);
                    Copy(bytes, 0, this, partSize * part, partSize);
                }
            }
        }

        /// <summary>
        /// Allocates the buffer, then sets every byte to value.
        /// </summary>
        public ByteBuffer(long length, byte value) : this(length)
        {
            this.Fill(value);
        }

        private static string label = StringTable.Get(1625682532);
        public System.Collections.Generic.IEnumerator<byte> GetEnumerator()
        {
            // Yields bytes chunk by chunk in index order, so enumeration gives the buffer's bytes
            // from first to last.
            for (int chunkIndex = 0; chunkIndex < chunks.Length; chunkIndex++)
            {
                byte[] chunk = chunks[chunkIndex];
                for (int index = 0; index < chunk.Length; index++)
                {
                    byte value = chunk[index];
                    yield return value;
                }
            }
        }

        public object Clone()
        {
            // The clone gets its own newly allocated chunks and a full copy of the data, so
            // changes to one buffer do not show in the other.
            ByteBuffer clone = new ByteBuffer(length);
            Copy(this, 0L, clone, 0L, this.GetLength());
            return clone;
        }

        public override string ToString()
        {
            // The text includes the total length and the number of chunks.
            return System.String.Format(StringTable.Get(1625685823), length, chunks.Length);
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class RawLoaderAdapter : PartialLoaderBase
    {
        public RawLoaderAdapter(IPartialRawDataLoader loader) : base(loader)
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class WeightedSample
    {
        private ArgbColor color;
        private float weight;

        public WeightedSample(ArgbColor color, float weight)
        {
            this.color = color;
            this.weight = weight;
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class MotionWienerOptionsFilter : DeconvolutionFilterBase
    {
        public MotionWienerOptionsFilter(FilterOptionsBase options) : base(options)
        {
            // The base constructor has already run with these options; the type check then throws
            // for any other options type, including null, since is is false for null.
            if (!(options is MotionWienerFilterOptions))
            {
                throw new ArgumentException(StringTable.Get(1625655025));
            }
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class HashState
    {
        private uint state0;
        private uint state1;
        private uint state2;
        private uint state3;
        private uint state4;
        private uint state5;
        private uint state6;
        private uint state7;
        private uint state8;
        private uint state9;
        private uint state10;
        /// <summary>
        /// Only the history field is generic; none of the fields are set by the constructor, so all
        /// start at their defaults.
        /// </summary>
        private HistoryBuffer<int> history;
        private ushort counter;

        public HashState()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class PlaceholderState
    {
        public PlaceholderState()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class VibAResourceLoader : FileFormats.Psd.Layers.ILayerResourceLoader
    {
        public VibAResourceLoader()
        {
        }

        public bool CanLoad(StreamContainer stream, int length)
        {
            // Stays false when fewer than eight bytes can be read, so a short stream is never
            // accepted.
            bool result = false;
            byte[] header = new System.Byte[8];
            if (stream.Read(header) == 8)
            {
                // Both header words are read big-endian and must match two fixed constants for the
                // resource to be accepted. Reading advances the stream, so Load seeks back on its
                // own.
                int signature = ByteReader.ReadInt32BigEndian(header, 0);
                int key = ByteReader.ReadInt32BigEndian(header, 4);
                result = signature == 0x3842494D && 0x76696241 == key;
            }

            return result;
        }

        public FileFormats.Psd.Layers.LayerResource Load(StreamContainer stream, int length)
        {
            // Seeks to offset 8 from the beginning, skipping the header CanLoad checked, whatever
            // position the stream was left at.
            stream.Seek(8L, Aspose.PSD.SeekOrigin.Begin);
            var size = ByteReader.ReadInt32BigEndian(TextEncodingHolder2.ReadBytes(stream, 4L), 0);
            // The declared size must fall between 24 and 60 inclusive: 20 fails this check and 61
            // fails the next.
            if (size < 24)
            {
                throw new PsdImageArgumentException(StringTable.Get(1625621325));
            }

            if (size > 60)
            {
                throw new PsdImageArgumentException(StringTable.Get(1625621248));
            }

            var data = new System.Byte[18];
            // The next 18 bytes are kept as raw data for the resource.
            System.Array.Copy(TextEncodingHolder2.ReadBytes(stream, 18L), data, 18);
            // Structures are parsed from the current position onward, after the 18 data bytes.
            var structures = FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.ParseAll(stream);
            // Two trailing bytes are read and discarded after the structures.
            TextEncodingHolder2.ReadBytes(stream, 2L);
            return new FileFormats.Psd.Layers.LayerResources.VibAResource(structures, data);
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class Rgb24PixelConverter : PixelConverterBase
    {
        public Rgb24PixelConverter()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class ColorOptions : SourceHandler
    {
        private PaletteData palette;
        private string name;
        private string description;

        public ColorOptions() : base(OptionsKind.Default)
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed partial class TransformMatrix
    {
        private float m11;
        private float m12;
        private float m21;
        private float m22;
        private float dx;
        private float dy;
        private int flags;
        private int kind;

        public TransformMatrix()
        {
            // The defaults are m11 = m22 = 1 and all other coefficients zero, an identity
            // transform. UpdateState is not called here, so flags and kind stay zero.
            m11 = m22 = 1;
        }

        public TransformMatrix(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.dx = dx;
            this.dy = dy;
            // Derives flags and kind from the coefficients just set.
            UpdateState();
        }

        private static readonly int[] typeMap = new int[] { 4, 5, 4, 5, 2, 3, 6, 7 };

        public override int GetHashCode()
        {
            // Mixes the six coefficients in the order m11, m21, dx, m12, m22, dy with a multiplier
            // of 31 in a long. It then folds the high 32 bits into the low 32 bits with XOR, so
            // overflow of the long only wraps.
            long hash = m11.GetHashCode();
            hash = hash * 31 + m21.GetHashCode();
            hash = hash * 31 + dx.GetHashCode();
            hash = hash * 31 + m12.GetHashCode();
            hash = hash * 31 + m22.GetHashCode();
            hash = hash * 31 + dy.GetHashCode();
            return (int)hash ^ (int)(hash >> 32);
        }

        public override bool Equals(object obj)
        {
            // Any non-matrix object, and null, gives false before AreEqual is called.
            var other = obj as TransformMatrix;
            if (other == null)
            {
                return false;
            }

            return AreEqual(this, other);
        }

        public static bool operator ==(TransformMatrix left, TransformMatrix right)
        {
            // Both operands may be null here; how that case is handled is left entirely to
            // AreEqual.
            return AreEqual(left, right);
        }

        public static bool operator !=(TransformMatrix left, TransformMatrix right)
        {
            return !AreEqual(left, right);
        }

    }
}
namespace Aspose.PSD
{
	internal sealed partial class ImageBuffer : ImageBufferBase
    {
        private readonly ImageBufferBase inner;
        private bool flipped;

        public ImageBuffer(byte[] data, Size size, bool flip) : base(size, 8)
        {
            // Both the base and the wrapped buffer get the same size and the fixed value 8.
            ImageBufferOptions options = new ImageBufferOptions(data, size, 8);
            inner = new FlipImageBuffer(options);
            Configure(flip);
        }

        /// <summary>
        /// Flipping is on by default.
        /// </summary>
        public ImageBuffer(byte[] data, Size size) : this(data, size, true)
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class CommentExtensionBlock : CommentBlockBase
    {
        /// <summary>
        /// Default comment text used when the parameterless constructor is chosen.
        /// </summary>
        private string comment = StringTable.Get(1625556700);

        public CommentExtensionBlock()
        {
        }

        public CommentExtensionBlock(string comment)
        {
            this.comment = comment;
        }

        public override void Save(System.IO.Stream stream)
        {
            // A null stream is rejected before any byte is written.
            if (stream == null)
            {
                throw new ArgumentNullException(StringTable.Get(1625598380));
            }

            // Two fixed marker bytes are written before the comment data.
            stream.WriteByte(0x21);
            stream.WriteByte(0xFE);
            // ASCII encoding turns any character outside the 7-bit range into a question mark.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(comment);
            // The encoded comment is written through the default block writer's
            // WriteLimitedBlocks.
            BlockFactory.Create(BlockKind.Default).WriteLimitedBlocks(bytes, stream);
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class NodeGraphBuilder : System.IDisposable
    {
        private string name;
        private CommandNodeBase command;
        private FontRegistry fonts;
        private string text;

        /// <summary>
        /// Chains to the name-and-fonts constructor, so name, fonts and the list fields are set
        /// before command is stored.
        /// </summary>
        public NodeGraphBuilder(string name, CommandNodeBase command, FontRegistry fonts) : this(name, fonts)
        {
            this.command = command;
        }

        private System.Collections.Generic.List<NodeEntry> entries = new System.Collections.Generic.List<NodeEntry>();
        private System.Collections.Generic.List<NodeGraphBuilder> children = new System.Collections.Generic.List<NodeGraphBuilder>();
        public NodeGraphBuilder(string name, FontRegistry fonts)
        {
            this.name = name;
            this.fonts = fonts;
        }

        public void Dispose()
        {
            // Each list is cleared and then set to null, so calling Dispose again finds nothing
            // and does no harm.
            if (children != null)
            {
                children.Clear();
                children = null;
            }

            if (entries != null)
            {
                entries.Clear();
                entries = null;
            }

            // References are dropped but not disposed, since the command and font registry are
            // owned elsewhere.
            command = null;
            fonts = null;
        }

        /// <summary>
        /// Pairs a name with a rendering node for the builder's entries list.
        /// </summary>
        public sealed class NodeEntry
        {
            private string name;
            private Aspose.Rendering.GarmenixNode node;

            public NodeEntry(string name, Aspose.Rendering.GarmenixNode node)
            {
                this.name = name;
                this.node = node;
            }
        }
    }
}
namespace Aspose.PSD
{
	internal abstract class PixelConverterBase
    {
        public Rectangle Bounds;
        public int SourceOffsetX;
        public int SourceOffsetY;
        public PixelDataFormat SourceFormat;
        public int TargetWidth;
        public int TargetHeight;
        public int TargetOffsetX;
        public int TargetOffsetY;
        public int SourceStride;
        public int TargetStride;
        public int SourceBitsPerPixel;
        public PixelDataFormat TargetFormat;
        public int PaletteSize;
        public int ColorCount;
        public int TransparentIndex;
        public IColorPalette SourcePalette;
        public IColorPalette TargetPalette;
        public DitheringMethods Dithering;
        public IIndexedColorConverter IndexedConverter;
        public int Threshold;
        public IColorConverter ColorConverter;
        private int position;
        private bool initialized;
        /// <summary>
        /// Per-conversion data of a type chosen by derived converters.
        /// </summary>
        protected object State;

        /// <summary>
        /// Converts one row segment of width pixels at position x and y from source, starting at
        /// sourceOffset, into target, starting at targetOffset, with targetLength bounding the
        /// output.
        /// </summary>
        protected abstract void ConvertPixels(byte[] source, int sourceOffset, int x, int y, int width, byte[] target, int targetOffset, int targetLength);

        protected PixelConverterBase()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class UnusedNode
    {
        public UnusedNode()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class MetadataNode : ContextBase
    {
        public MetadataNode()
        {
        }
    }
}
namespace Aspose.PSD
{
	internal sealed class PaletteStreamLoader : PackedRowDecoder
    {
        public PaletteStreamLoader(ImageContext context, StreamContainer stream, IColorPalette palette) : base(context, stream, palette)
        {
        }
    }
}
