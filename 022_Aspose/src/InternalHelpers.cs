/*
 * Holds small internal helpers for image decoding, encoding and filtering. MatrixPixelLoader maps
 * every output pixel back through a 2D matrix into a source pixel strip, blending four neighbours
 * inside the source and falling back to one pixel or zero at and past its edges.
 * SubsamplingFactory picks one subsampler per scan component by comparing its sampling factors
 * with the frame maxima. Two layer-resource loaders accept a stream only when its first eight
 * bytes match fixed big-endian values, and the stroke loader then parses a descriptor and seeks
 * past the block. The remaining types are option readers, state holders, constant tables and a
 * reusable line buffer.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Jpeg2000;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;
using Aspose.PSD.ImageFilters.FilterOptions;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Xmp;
using Aspose.Rendering;

internal sealed partial class MatrixPixelLoader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// Built once from the constructor's matrix; Process reads its elements and scale for every
    /// output pixel.
    /// </summary>
    private TransformMatrix2 transform;

    private int sourceWidth;

    private int sourceHeight;

    /// <summary>
    /// Row-major output with one int per pixel, sized width times height of the bounds set in the
    /// constructor and overwritten from index 0 by each Process call.
    /// </summary>
    private int[] outputPixels;

    private Rectangle outputBounds;

    public MatrixPixelLoader(double[] matrix, Size sourceSize)
        : this(matrix, sourceSize.Width, sourceSize.Height)
    {
    }

    public MatrixPixelLoader(double[] matrix, int width, int height)
    {
        TransformMatrix2 transformMatrix = new TransformMatrix2();
        transformMatrix.SetElements(matrix);
        transform = transformMatrix;
        sourceWidth = width;
        sourceHeight = height;
        // The output grid starts at the origin but takes its size from GetOutputSize, so it can
        // differ from the source size.
        SetBounds(new Rectangle(default(Point), GetOutputSize(sourceWidth, sourceHeight)));
        SetOutput(new int[GetBounds().Width * GetBounds().Height]);
    }

    /// <summary>
    /// Walks every output pixel, centres it, maps it into source coordinates with the matrix, then
    /// shifts by start because pixels holds only a strip that begins at start with rows sourceWidth
    /// wide.
    /// </summary>
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        int[] output = GetOutput();
        Rectangle bounds = GetBounds();
        int height = bounds.Height;
        bounds = GetBounds();
        int width = bounds.Width;
        int limitX = sourceWidth;
        int limitY = sourceHeight;
        double centerX = width / 2d;
        double centerY = height / 2d;
        // The source centre sits one pixel below half the size, so for sourceWidth 10 the centre
        // column is 4.
        double sourceCenterX = sourceWidth / 2d - 1d;
        double sourceCenterY = sourceHeight / 2d - 1d;
        // With no output buffer nothing is written.
        if (output == null)
        {
            return;
        }

        double[] elements = transform.GetElements();
        PointF scale = transform.GetScale();
        PointF ratio = new PointF(scale.X / scale.Y, scale.Y / scale.Y);
        // The axis signs multiply both the centred offset and the mapped result, so a negative
        // scale on an axis is applied on both sides of the mapping.
        int signX = Math.Sign(scale.X);
        int signY = Math.Sign(scale.Y);
        int index = 0;
        for (int row = 0; row < height; row++)
        {
            double offsetY = (row - centerY) * signY;
            for (int column = 0; column < width; column++)
            {
                // ratio.X is scale.X divided by scale.Y, and the horizontal offset is divided by
                // its square.
                double offsetX = (column - centerX) / (ratio.X * ratio.X) * signX;
                // x is built from elements 0 and 2 and y from elements 1 and 3, then moved from
                // centred space onto the source centre.
                double x = (elements[0] * offsetX - elements[2] * offsetY) * signX + sourceCenterX;
                double y = (-elements[1] * offsetX + elements[3] * offsetY) * signY + sourceCenterY;
                x -= start.X;
                y -= start.Y;
                // The casts truncate toward zero, so x between -1 and 0 gives left 0; the x >= 0
                // checks below keep such points out of the interpolation branch.
                int left = (int)x;
                int top = (int)y;
                double fractionX = x - left;
                double fractionY = y - top;
                // Index of the top-left neighbour; the other three are +1, +sourceWidth and
                // +sourceWidth+1.
                int offset = top * sourceWidth + left;
                // Guards the right and lower-right reads so that the last neighbour stays inside
                // the strip even when the coordinate check passes.
                bool insideBuffer = offset + 1 < pixels.Length && offset + sourceWidth + 1 < pixels.Length;
                // Interior points need x below limitX - 1 so that a right neighbour exists. For
                // width 10, x 3.25 and y 2.5 give left 3, top 2, fractions 0.25 and 0.5, and
                // neighbours at 23, 24, 33 and 34.
                if ((x >= 0d && x < limitX - 1 && y >= 0d && y < limitY - 1) & insideBuffer)
                {
                    int topLeft = pixels[offset];
                    int topRight = pixels[offset + 1];
                    int bottomLeft = pixels[offset + sourceWidth];
                    int bottomRight = pixels[offset + sourceWidth + 1];
                    output[index++] = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY);
                }
                else if ((x >= 0d && x < limitX && y >= 0d && y < limitY) & insideBuffer)
                {
                    output[index++] = pixels[(int)y * sourceWidth + (int)x];
                }
                else
                {
                    // Anything outside the source or strip becomes 0, which in ARGB is fully
                    // transparent black.
                    output[index++] = 0;
                }
            }
        }
    }
}

internal abstract partial class HuffmanTableBase : PixelConverterBase
{
    protected HuffmanContext context;

    /// <summary>
    /// The four static tables are shared by every subclass and filled once by the static
    /// constructor below.
    /// </summary>
    protected static int[] lengthTable;

    protected static int[] distanceTable;

    protected static int[] offsetTable;

    protected static int[] symbolTable;

    static HuffmanTableBase()
    {
        // Runs once, before the type is first used, so the tables are ready for every instance.
        InitializeTables();
    }
}

internal sealed class StreamHolder
{
    private StreamContainer stream;

    public StreamHolder(StreamContainer stream)
    {
        this.stream = stream;
    }
}

internal abstract class ProcessingBase
{
}

internal sealed class DefaultHandler3 : IntegerSequenceBase
{
}

internal sealed class DefaultCodecHandler : CompressionOptions
{
}

internal sealed class EmptyContext2
{
}

internal sealed class DecoderState2
{
    internal int width;

    internal StreamSource2 header;

    internal int height;

    internal long position;

    internal int bitCount;

    internal int channelCount;

    internal JpegEntropyDecoder colorTable;

    /// <summary>
    /// Single-element buffer.
    /// </summary>
    internal long[] sampleBuffer = new long[1];

    /// <summary>
    /// Defaults to true; only the bool constructor can set it to false.
    /// </summary>
    private bool isActive = true;

    public DecoderState2()
    {
    }

    public DecoderState2(bool isActive)
    {
        this.isActive = isActive;
    }

    private static byte[] fillPattern = new byte[] { 0, 0, 255, 255 };
}

internal sealed class ScreenBlendOperation : BlendFunction
{
    /// <summary>
    /// Fixes the blend mode to Screen for the base class.
    /// </summary>
    public ScreenBlendOperation()
        : base(BlendMode.Screen)
    {
    }
}

internal sealed class DefaultMetadata : BlendBase
{
}

internal sealed class SubsamplingFactory
{
    /// <summary>
    /// Keyed by component id, one subsampler per component that appears in the chosen scan.
    /// </summary>
    private readonly Dictionary<int, ComponentSubsampler> _subsamplers;

    public SubsamplingFactory(JpegDecoderState jpegInfo)
    {
        _subsamplers = new Dictionary<int, ComponentSubsampler>();
        // The scan is picked by indexing GetScans with the Precision value, and its blockOrder
        // entries index the frame's component array.
        ScanHeader scan = jpegInfo.GetScans()[jpegInfo.Precision];
        for (int i = 0; i < scan.blockOrder.Length; i++)
        {
            int num = scan.blockOrder[i];
            ComponentInfo frameComponentInfo = jpegInfo.GetFrame().GetComponents()[num];
            // With frame maxima of 2x2, a component at 2x2 gets no subsampling, 1x2 horizontal,
            // 2x1 vertical and 1x1 both.
            if (frameComponentInfo.GetHorizontalSamplingFactor() == jpegInfo.GetFrame().GetMaxHorizontalSamplingFactor() && frameComponentInfo.GetVerticalSamplingFactor() == jpegInfo.GetFrame().GetMaxVerticalSamplingFactor())
            {
                // A repeated component id overwrites the earlier entry.
                _subsamplers[frameComponentInfo.GetId()] = new NoSubsampling();
            }
            else if (frameComponentInfo.GetHorizontalSamplingFactor() * 2 == jpegInfo.GetFrame().GetMaxHorizontalSamplingFactor() && frameComponentInfo.GetVerticalSamplingFactor() == jpegInfo.GetFrame().GetMaxVerticalSamplingFactor())
            {
                _subsamplers[frameComponentInfo.GetId()] = new HorizontalSubsampling(jpegInfo);
            }
            else if (frameComponentInfo.GetHorizontalSamplingFactor() == jpegInfo.GetFrame().GetMaxHorizontalSamplingFactor() && frameComponentInfo.GetVerticalSamplingFactor() * 2 == jpegInfo.GetFrame().GetMaxVerticalSamplingFactor())
            {
                _subsamplers[frameComponentInfo.GetId()] = new VerticalSubsampling(jpegInfo);
            }
            else if (frameComponentInfo.GetHorizontalSamplingFactor() * 2 == jpegInfo.GetFrame().GetMaxHorizontalSamplingFactor() && frameComponentInfo.GetVerticalSamplingFactor() * 2 == jpegInfo.GetFrame().GetMaxVerticalSamplingFactor())
            {
                _subsamplers[frameComponentInfo.GetId()] = new BothSubsampling(jpegInfo);
            }
            else
            {
                // Any other ratio, such as factor 1 under a maximum of 4 on either axis, stops
                // decoding with a JpegException.
                throw new JpegException("Unsupported subsampling scenario.", new NotSupportedException("Quad subsampling in one direction is not supported."));
            }
        }
    }

    internal sealed class NoSubsampling : ComponentSubsampler
    {
    }

    internal sealed class HorizontalSubsampling : ComponentSubsampler
    {
        private JpegDecoderState _jpegInfo;

        public HorizontalSubsampling(JpegDecoderState jpegInfo)
        {
            _jpegInfo = jpegInfo;
        }
    }

    internal sealed class BothSubsampling : ComponentSubsampler
    {
        private JpegDecoderState _jpegInfo;

        public BothSubsampling(JpegDecoderState jpegInfo)
        {
            _jpegInfo = jpegInfo;
        }
    }

    internal sealed class VerticalSubsampling : ComponentSubsampler
    {
        private JpegDecoderState _jpegInfo;

        public VerticalSubsampling(JpegDecoderState jpegInfo)
        {
            _jpegInfo = jpegInfo;
        }
    }
}

internal sealed class SecureStringHolder : SecureValueBase, IDisposable
{
    private SecureString _password = new SecureString();

    public void Dispose()
    {
        // Releases the SecureString and then drops the reference.
        this._password.Dispose();
        this._password = null;
    }
}

internal sealed class DefaultFilter : FilterBase
{
}

internal sealed partial class Jpeg2000OptionsReader
{
    private bool resolutionIsSpecified;

    private string[] _comments;

    private Jpeg2000Codec _codec;

    private int[] _compressionRatios;

    /// <summary>
    /// Both resolutions stay at 72 when the options carry no ResolutionSettings.
    /// </summary>
    private double _horizontalResolution = 72.0;

    private double _verticalResolution = 72.0;

    private int _componentsCount = 24;

    private bool _irreversible;

    private XmpPacketWrapper _xmpData;

    /// <summary>
    /// Copies the encoder settings from the options; resolution is read only when
    /// ResolutionSettings is non-null, and the flag records whether it was.
    /// </summary>
    public Jpeg2000OptionsReader(Jpeg2000Options options)
    {
        SetResolutionIsSpecified(null != options.ResolutionSettings);
        if (IsResolutionSpecified())
        {
            SetVerticalResolution(options.ResolutionSettings.VerticalResolution);
            SetHorizontalResolution(options.ResolutionSettings.HorizontalResolution);
        }
        SetCompressionRatios(options.CompressionRatios);
        SetComments(options.Comments);
        SetCodec(options.Codec);
        // The XMP packet is assigned to the field directly, while the other values go through
        // setters.
        _xmpData = options.XmpData;
        SetIrreversible(options.Irreversible);
    }

    public Jpeg2000OptionsReader()
    {
    }
}

internal sealed class TileState : AiWriterBase
{
    private int _componentsCount;

    private Component[] components;
}

internal struct PixelHeader
{
    public ushort channel1;

    public ushort channel2;

    public ushort channel3;

    public ushort channel4;

    public ushort channel5;

    public ushort channel6;

    /// <summary>
    /// Prints the six values as comma-separated name=value pairs in field order, with the labels
    /// shown.
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat("Xsiz={0}, ", channel1);
        stringBuilder.AppendFormat("Ysiz={0}, ", channel2);
        stringBuilder.AppendFormat("XOsiz={0}, ", channel3);
        stringBuilder.AppendFormat("YOsiz={0}, ", channel4);
        stringBuilder.AppendFormat("XTsiz={0}, ", channel5);
        stringBuilder.AppendFormat("YTsiz={0}", channel6);
        return stringBuilder.ToString();
    }
}

internal sealed class DefaultOperation : OperationBase
{
}

internal sealed class DefaultCollection : BuilderBase
{
}

internal sealed partial class BilateralSmoothingFilter : PixelFilter
{
    private readonly double[,] _weightsSpatial;

    private readonly double[,] _weightsColor;

    private readonly int _size;

    /// <summary>
    /// The options must be BilateralSmoothingFilterOptions, reached through the base class's
    /// filterOptions; any other type throws ArgumentException.
    /// </summary>
    public BilateralSmoothingFilter(FilterOptionsBase options)
        : base(options)
    {
        if (!(filterOptions is BilateralSmoothingFilterOptions bilateralSmoothingFilterOptions))
        {
            throw new ArgumentException("Invalid filter options!");
        }
        _size = bilateralSmoothingFilterOptions.Size;
        // The spatial mask uses the kernel size with the spatial factor and power; the colour mask
        // is built from the colour factor and power alone.
        _weightsSpatial = calculateWeightMaskForBilateral(_size, bilateralSmoothingFilterOptions.SpatialFactor, bilateralSmoothingFilterOptions.SpatialPower);
        _weightsColor = calculateWeightMaskForBilateral(bilateralSmoothingFilterOptions.ColorFactor, bilateralSmoothingFilterOptions.ColorPower);
    }
}

internal sealed class FormatConstants
{
    public static readonly int blockSize = 33;

    /// <summary>
    /// Worked out as 3 * 33 - 2 = 97.
    /// </summary>
    public static readonly int extendedBlockSize = 3 * blockSize - 2;

    public static readonly int maxDelay = 1000;

    /// <summary>
    /// Inches in one metre, so 1 m gives 39.3701 in.
    /// </summary>
    public static readonly double metersToInches = 39.3701;

    public static uint majorVersion = 10u;

    public static uint minorVersion = 10u;

    /// <summary>
    /// 1024 * 1024.
    /// </summary>
    public static long maxBufferSize = 1048576L;

    public static uint defaultLayerCount = 1u;

    public static uint maxDimension = 8192u;

    public static uint defaultResolution = 10u;

    public static uint[] flags = new uint[] { 2u, 4u, 4u, 8u };

    public static uint mask = 19u;
}

internal sealed class PsdResourceLoader : LayerResourceBase, ILayerResourceLoader
{
    public PsdResourceLoader()
        : base(32)
    {
    }

    /// <summary>
    /// Reads eight bytes and accepts only if both big-endian ints match the constants; a short read
    /// returns false. The stream position moves either way.
    /// </summary>
    public bool CanLoad(StreamContainer s, int length)
    {
        bool result = false;
        byte[] array = new byte[8];
        if (s.Read(array) == 8)
        {
            int num = ByteReader.ToInt32BigEndian(array, 0);
            int num2 = ByteReader.ToInt32BigEndian(array, 4);
            // The first constant is the same one the stroke loader checks; only the second value
            // tells the two resource kinds apart.
            result = num == 943868237 && 1282552626 == num2;
        }
        return result;
    }

    public LayerResource Load(StreamContainer s, int length)
    {
        // Parsing is delegated to the base class, which was built with 32.
        return LoadResource(s, length);
    }
}

internal sealed class DefaultDataSource : PixelConverterBase
{
}

internal sealed class ReservedNode
{
}

internal sealed class DefaultContext2 : ISerializer
{
}

internal sealed class GarmenixNodeTraversal : TraversalBase
{
    private Stack<NodeGraphBuilder> _layerStack = new Stack<NodeGraphBuilder>();

    private NodeGraphBuilder _currentLayer;

    private GarmenixNode _currentNode;
}

internal static class EnumeratorStates
{
}

internal sealed class DefaultSequence : StreamTransform
{
}

internal sealed class StreamDecoder2
{
    private readonly IDecoder decoder;

    private readonly bool strict;

    private StreamContainer stream;

    private uint currentValue;

    private StreamReader reader;

    private bool finished;

    /// <summary>
    /// Four-byte scratch buffer; firstRead starts true.
    /// </summary>
    private byte[] buffer = new byte[4];

    private bool firstRead = true;

    public StreamDecoder2(IDecoder decoder, bool strict)
    {
        this.decoder = decoder;
        this.strict = strict;
    }
}

internal sealed class ReservedHandler
{
}

internal abstract class ElementBase
{
    private NamedResourceGroupBuilder _groupBuilder;

    private List<NamedResourceGroup> _groups = new List<NamedResourceGroup>();

    protected ElementBase()
    {
    }
}

internal sealed class DefaultElement : IdTableBase
{
}

internal static class TableData
{
    /// <summary>
    /// 64 entries, the same count as codeOffsets.
    /// </summary>
    public static byte[] codeLengths = new byte[64]
    {
        2, 2, 2, 2, 3, 4, 5, 6, 2, 2,
        2, 2, 3, 4, 5, 6, 2, 2, 2, 2,
        4, 5, 7, 9, 2, 2, 2, 4, 5, 7,
        9, 12, 3, 3, 4, 5, 8, 10, 12, 12,
        4, 4, 5, 7, 10, 12, 12, 12, 5, 5,
        7, 9, 12, 12, 12, 12, 6, 6, 9, 12,
        12, 12, 12, 12
    };

    public static byte[] codeOffsets = new byte[64]
    {
        7, 7, 13, 24, 20, 20, 17, 17, 7, 12,
        16, 14, 14, 12, 12, 12, 13, 16, 14, 14,
        12, 12, 12, 12, 24, 14, 14, 12, 12, 12,
        12, 12, 20, 14, 12, 12, 12, 12, 12, 12,
        20, 12, 12, 12, 12, 12, 12, 12, 17, 12,
        12, 12, 12, 12, 12, 12, 17, 12, 12, 12,
        12, 12, 12, 12
    };
}

internal sealed class BlockParameters
{
    private readonly int _dctTableNumber;

    private readonly int _acCount;

    private readonly int _resetInterval;

    private readonly int _receiveByte;

    private readonly bool _hasCompoents;

    private readonly bool _restartIntervalIsZero;

    private bool _hasTable;

    /// <summary>
    /// Stores the arguments as given; _hasTable is not set here and stays false.
    /// </summary>
    internal BlockParameters(int resetInterval, int receiveByte, int dctTableNumber, int acCount, bool hasComponents, bool restartIntervalIsZero)
    {
        _resetInterval = resetInterval;
        _receiveByte = receiveByte;
        _dctTableNumber = dctTableNumber;
        _acCount = acCount;
        _hasCompoents = hasComponents;
        _restartIntervalIsZero = restartIntervalIsZero;
    }
}

internal sealed class CroppedRegion : SampleRowReader
{
    private byte _red;

    private byte _black;

    private byte _green;

    private byte _blue;

    public CroppedRegion(int x, int y, int w, Rectangle r)
        : base(x, y, w, r)
    {
    }
}

internal sealed class StrokeResourceLoader : ILayerResourceLoader
{
    /// <summary>
    /// Same eight-byte signature test as the other loader, with a different second value.
    /// </summary>
    public bool CanLoad(StreamContainer s, int length)
    {
        bool result = false;
        byte[] array = new byte[8];
        if (s.Read(array) == 8)
        {
            int num = ByteReader.ToInt32BigEndian(array, 0);
            int num2 = ByteReader.ToInt32BigEndian(array, 4);
            result = num == 943868237 && 1987277931 == num2;
        }
        return result;
    }

    public LayerResource Load(StreamContainer s, int length)
    {
        // Seeks to absolute offset 8, past the signature that CanLoad consumed, and ignores the
        // current position.
        int num = 8;
        s.Seek(num, SeekOrigin.Begin);
        byte[] buffer = TextEncodingHolder2.ReadBytes(s, 8L);
        // The first int is the block length and the second must be 16, otherwise a
        // PsdImageException is thrown.
        int num2 = ByteReader.ToInt32BigEndian(buffer, 0);
        if (ByteReader.ToInt32BigEndian(buffer, 4) != 16)
        {
            throw new PsdImageException("This stroke style (stroke resource) is not supported.");
        }
        OSTypeStructure[] array = OSTypeStructuresRegistry.ReadContent(s, out string className, out ClassID classId);
        VstkResource vstkResource = new VstkResource();
        vstkResource.SetName(className);
        vstkResource.SetClassId(classId);
        vstkResource.LoadStructures(array);
        // Moves to 8 + 4 + length no matter how much ReadContent consumed, so a length of 100
        // leaves the stream at 112.
        s.Seek(num + 4 + num2, SeekOrigin.Begin);
        return vstkResource;
    }
}

internal sealed class BufferCache<T>
{
    public readonly ISequence<T> source;

    private T[] _line;

    public BufferCache(ISequence<T> source)
    {
        this.source = source;
    }

    /// <summary>
    /// The first call pulls an array from the pool; later calls zero and return that same array, so
    /// data from the previous call is lost.
    /// </summary>
    public T[] GetBuffer()
    {
        if (_line == null)
        {
            _line = source.LinePool.Pull();
        }
        else
        {
            Array.Clear(_line, 0, _line.Length);
        }
        return _line;
    }
}

internal sealed class PipelineState : CodecFactoryBase
{
    private LayerRenderContext _renderContext;

    private LayeredPipeline _pipeline;

    private PixelBuffer _pixelBuffer = new PixelBuffer();

    private CfuStore _store = new CfuStore();

    /// <summary>
    /// Equals 0xFFFFFF, with the three low bytes set and the top byte zero.
    /// </summary>
    private int _fillColor = 16777215;
}

internal sealed class TiffFrameHandler : TiffWriterBase
{
    public TiffFrameHandler(TiffOptions options, int width, int height, LoadOptions loadOptions)
        : base(options, width, height, loadOptions)
    {
    }
}
