/// <summary>
/// Reads a placed-layer resource from a stream in a fixed binary layout: CanLoad checks an
/// eight-byte header against two constants, and Load then reads the header and body and wraps the
/// fields in a PlLdResource. The rest of the file holds supporting types. These include a text
/// layer that takes its text from the first string item of its type-tool resource, and a scanner
/// that feeds pixel rows through a pair of padded row buffers. There is also a key deriver that
/// falls back from Rfc2898DeriveBytes to IteratedKeyDeriver once the former has failed, and a
/// static table of ten block configurations. Many of the other types only forward constructor
/// arguments to their bases.
/// </summary>
internal sealed class PlacedLayerLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public PlacedLayerLoader()
    {
    }

    /// <summary>
    /// Returns true only when all eight bytes can be read and both 32-bit values equal the two
    /// constants. The read moves the stream forward by however many bytes it returned.
    /// </summary>
    public bool CanLoad(Aspose.PSD.StreamContainer stream, int version)
    {
        bool canLoad = false;
        byte[] buffer = new byte[8];
        // A short read, for example at the end of the stream, leaves canLoad false, and the
        // constants are not compared.
        if (stream.Read(buffer) == 8)
        {
            int signature = ByteReader.ReadInt32(buffer, 0);
            int key = ByteReader.ReadInt32(buffer, 4);
            canLoad = signature == 943868237 && 1349274724 == key;
        }

        return canLoad;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int version)
    {
        // Load does not read the eight header bytes that CanLoad compares. It moves past them
        // relative to the current position before reading the fields.
        stream.Seek(8L, Aspose.PSD.SeekOrigin.Current);
        PlacedLayerResource resource = default(PlacedLayerResource);
        byte[] buffer = TextEncodingHolder2.ypc(stream, 4L);
        ByteReader.ReadInt32(buffer, 0L);
        resource = new PlacedLayerResource();
        // The first four of these eight bytes go to zyh together with two table strings. The next
        // four become the first integer field set through rms.
        buffer = TextEncodingHolder2.ypc(stream, 8L);
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlacedResource.zyh(TextEncodingHolder2.ypc(buffer, 0, 4), StringTable.szd(1625628704), StringTable.szd(1625621845));
        resource.rms(ByteReader.ReadInt32(buffer, 4));
        // The value just stored is passed to zyh along with 3 and a table string before parsing
        // continues.
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlacedResource.zyh(resource.rms(), 3, StringTable.szd(1625621799));
        // The System.Guid constructor throws FormatException when this text is not in a recognised
        // GUID format, which stops the whole load.
        string uniqueId = TextEncodingHolder2.ype(stream);
        resource.rms(new System.Guid(uniqueId));
        // This 80-byte block holds four Int32 values at offsets 0, 4, 8 and 12, followed by eight
        // doubles from offset 16. For example, the last double (i = 7) starts at 16 + 7 * 8 = 72
        // and ends at byte 80.
        buffer = TextEncodingHolder2.ypc(stream, 80L);
        resource.rmt(ByteReader.ReadInt32(buffer, 0));
        resource.rmu(ByteReader.ReadInt32(buffer, 4));
        resource.rmv(ByteReader.ReadInt32(buffer, 8));
        // The enum cast does not check its range, so any integer read here becomes a
        // PlacedLayerType value.
        resource.rms((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlacedLayerType)ByteReader.ReadInt32(buffer, 12));
        double[] bounds = new double[8];
        resource.rms(bounds);
        for (int i = 0;
            i < 8;
            i++)
        {
            bounds[i] = ByteReader.afha(buffer, 16 + i * 8);
        }

        // Two more Int32 values are read. Each is stored and then handed to zyh, the first with 0
        // and the second with 16.
        buffer = TextEncodingHolder2.ypc(stream, 8L);
        resource.rmw(ByteReader.ReadInt32(buffer, 0));
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlacedResource.zyh(resource.rmw(), 0, StringTable.szd(1625622004));
        resource.rmx(ByteReader.ReadInt32(buffer, 4));
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlacedResource.zyh(resource.rmx(), 16, StringTable.szd(1625621948));
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID classId;
        // zwa reads from the stream and returns a value plus a class name and ClassID through out
        // parameters. All three are stored on the resource in turn.
        resource.rms(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.zwa(stream, out string className, out classId));
        resource.rms(className);
        resource.rms(classId);
        return new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PlLdResource(resource);
    }
}




internal sealed class ResourceLoaderBase2 : PixelConverterBase
{
    public ResourceLoaderBase2()
        : base()
    {
    }
}


internal sealed partial class TypeToolTextLayer : TextLayerBase
{
    /// <summary>
    /// Both encodings are resolved once per type from table strings, when the type is first
    /// initialised.
    /// </summary>
    private static readonly System.Text.Encoding firstEncoding = Initializer.wvg(StringTable.szd(1625614057));
    private static readonly System.Text.Encoding secondEncoding = Initializer.wvg(StringTable.szd(1625625130));
    private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfo6Resource typeToolInfo;
    private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Txt2Resource textResource;
    private dzx textData;
    private dwj textNode;
    private bool flag;

    public TypeToolTextLayer(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, LayerContext context, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfo6Resource typeToolInfo)
        : base(layer, context)
    {
        // typeToolInfo must be assigned before pbg runs, because it is the only state set before
        // that call.
        this.typeToolInfo = typeToolInfo;
        this.pbg();
    }

    public override Aspose.PSD.Font Font
    {
        get;
    }

    public override Aspose.PSD.Color TextColor
    {
        get;
    }

    /// <summary>
    /// Returns the Value of the first StringStructure among the items and stops searching there. It
    /// returns an empty string when typeToolInfo is null or holds no StringStructure.
    /// </summary>
    public override string InnerText
    {
        get
        {
            string text = string.Empty;
            if (this.typeToolInfo != null)
            {
                foreach (var item in this.typeToolInfo.Items)
                {
                    if (item is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure)
                    {
                        text = ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure)item).Value;
                        break;
                    }
                }
            }

            return text;
        }
    }

    /// <summary>
    /// All arguments are forwarded unchanged through DynamicInvoker. No text handling happens in
    /// this method.
    /// </summary>
    public override void UpdateText(string text, Aspose.PSD.Point position, float fontSize, Aspose.PSD.Color color)
    {
        DynamicInvoker.t().abpj(DynamicInvoker.qen(), "GYLt/8OuLp", this, text, position, fontSize, color);
    }
}


internal sealed class TextEffectHandler : CommandNodeBase
{
    public TextEffectHandler()
        : base()
    {
    }
}


internal sealed class ColorLookupHelper
{
    public ColorLookupHelper()
        : base()
    {
    }
}


internal sealed class LayerMaskHelper
{
    public LayerMaskHelper()
        : base()
    {
    }
}



internal sealed partial class PropertyRegistry2 : ResourceContainer
{
    private System.Collections.Generic.List<cbx<int>> valueLists;
    private ItemCollectionBase<djl> itemCollection;
    private System.Collections.Generic.List<TypedPropertyHost> propertyHosts;

    public PropertyRegistry2()
        : base()
    {
        // Registers three property descriptors, each pairing a getter, a setter, the expected
        // value type and two names. The first uses aeob as getter and pbo as setter. The other two
        // use one method name for both roles.
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.aeob), new System.Action<object>(this.pbo), typeof(System.Collections.Generic.List<cbx<int>>), new string[] { StringTable.szd(1625626652), StringTable.szd(1625566840) }));
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.pbp), new System.Action<object>(this.pbp), typeof(ItemCollectionBase<djl>), new string[] { StringTable.szd(1625626633), string.Empty }));
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.pbq), new System.Action<object>(this.pbq), typeof(System.Collections.Generic.List<TypedPropertyHost>), new string[] { StringTable.szd(1625626876), StringTable.szd(1625626995) }));
    }
}


internal sealed class BmpImageCreatorDescriptor : Aspose.PSD.IImageCreatorDescriptor, Aspose.PSD.IImageDescriptor
{
    public BmpImageCreatorDescriptor()
    {
    }

    public Aspose.PSD.FileFormat SupportedFormat
    {
        get
        {
            return Aspose.PSD.FileFormat.Bmp;
        }
    }

    public bool CanCreate(Aspose.PSD.ImageOptionsBase options)
    {
        return options is Aspose.PSD.ImageOptions.BmpOptions;
    }

    public Aspose.PSD.IImageCreator CreateInstance()
    {
        return new BmpImageCreator();
    }
}


internal sealed class ImageFormatHelper
{
    public ImageFormatHelper()
        : base()
    {
    }
}


internal sealed partial class NamedResourceGroupBuilder
{
    private NamedResourceGroup group;

    public NamedResourceGroupBuilder(NamedResourceGroup group)
    {
        // pbx receives the group before aeod runs, so aeod runs after the group has been handed
        // over.
        this.pbx(group);
        this.aeod();
    }
}


internal sealed class LayerEffectHandler : IdTableBase
{
    public LayerEffectHandler()
        : base()
    {
    }
}


/// <summary>
/// Provides the four usual exception constructors, including the serialization one, and each passes
/// its arguments straight to System.Exception.
/// </summary>
internal class LoaderException : System.Exception
{
    public LoaderException()
        : base()
    {
    }

    public LoaderException(string message)
        : base(message)
    {
    }

    public LoaderException(string message, System.Exception innerException)
        : base(message, innerException)
    {
    }

    protected LoaderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}


internal abstract partial class BlendFunction
{
    private Aspose.PSD.FileFormats.Core.Blending.BlendMode blendMode;
    private bool flag;

    /// <summary>
    /// Implementations combine five byte inputs into one byte result.
    /// </summary>
    public abstract byte BlendPixel(byte value1, byte value2, byte value3, byte value4, byte value5);

    public BlendFunction(Aspose.PSD.FileFormats.Core.Blending.BlendMode blendMode)
    {
        this.blendMode = blendMode;
        // The blend mode is stored first, and then pcd is called with false.
        this.pcd(false);
    }
}


internal sealed class StreamImageLoader : ImageSourceBase2
{
    public StreamImageLoader(System.IO.Stream stream, Aspose.PSD.LoadOptions loadOptions, Aspose.PSD.Rectangle area, bool flag)
        : base(stream, loadOptions, area, flag)
    {
    }
}


internal sealed class ValueWrapper : ValueNodeBase
{
    private object value;

    public ValueWrapper(object value)
        : base(25)
    {
        // Accepts null or any value-type instance, including boxed ones. Any other object, such as
        // a string, causes an ArgumentException.
        if (value is not null and not System.ValueType)
        {
            throw new System.ArgumentException();
        }

        this.value = value;
    }
}



internal sealed class StructureList
{
    internal readonly System.Collections.Generic.List<afb> entries = new System.Collections.Generic.List<afb>();

    public StructureList()
        : base()
    {
    }
}


internal sealed class OrdinalStringComparer : System.Collections.IComparer
{
    private OrdinalStringComparer()
        : base()
    {
    }

    /// <summary>
    /// The private constructor makes this the only instance that can be created.
    /// </summary>
    public static readonly System.Collections.IComparer Instance = new OrdinalStringComparer();

    public int Compare(object first, object second)
    {
        // The casts throw InvalidCastException for any argument that is not a string or null.
        // CompareOrdinal orders null before any string and compares the remaining strings by
        // UTF-16 code unit.
        return string.CompareOrdinal((string)first, (string)second);
    }
}


internal sealed class PathResourceHandler : IResamplerProvider
{
    public PathResourceHandler()
        : base()
    {
    }
}


internal sealed class PartialPixelLoader2 : Aspose.PSD.IPartialArgb32PixelLoader
{
    private Aspose.PSD.IRasterImageArgb32PixelLoader rasterLoader;
    private PartialArgb32Loader buffer;

    public PartialPixelLoader2(Aspose.PSD.IRasterImageArgb32PixelLoader rasterLoader)
    {
        this.rasterLoader = rasterLoader;
        this.buffer = new PartialArgb32Loader();
    }

    /// <summary>
    /// Loads the requested rectangle into the reusable buffer through the raster loader. It then
    /// copies pixels.Length * 4 bytes, which is one int per pixel, into the caller's array. The
    /// start and end points are not used.
    /// </summary>
    public void Process(Aspose.PSD.Rectangle rectangle, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        this.rasterLoader.LoadPartialArgb32Pixels(rectangle, this.buffer);
        System.Buffer.BlockCopy(this.buffer.lyz(), 0, pixels, 0, pixels.Length * 4);
    }
}


internal static class RasterImageAdapters
{
    private sealed class RasterImageAdapter : ImageSourceBase
    {
        private readonly Aspose.PSD.RasterImage image;

        public RasterImageAdapter(Aspose.PSD.RasterImage image)
        : base(image.__nad714ea2db7934319cba3dda())
        {
            this.image = image;
        }
    }
}


internal sealed class ColorSpaceHandler : PixelConverterBase
{
    public ColorSpaceHandler()
        : base()
    {
    }
}


internal sealed class ChannelDescriptorHandler : ExtendedHandlerBase, hv
{
    public ChannelDescriptorHandler()
        : base()
    {
    }
}



internal sealed class GrayscaleColorModeHandler : ColorModeBase
{
    /// <summary>
    /// The Grayscale colour mode and the value 8 are fixed here, and only the loader comes from the
    /// caller.
    /// </summary>
    public GrayscaleColorModeHandler(ILayerLoader loader)
        : base(Aspose.PSD.FileFormats.Psd.ColorModes.Grayscale, 8, loader)
    {
    }
}


internal sealed class PartialRasterBlock : ResizeOperationBase
{
    public PartialRasterBlock(int first, int second, int third, int fourth, Aspose.PSD.IPartialArgb32PixelLoader loader, Cache cache)
        : base(first, second, third, fourth, loader, cache)
    {
    }
}


internal sealed class StringList : System.Collections.Generic.List<string>
{
    public StringList()
        : base()
    {
    }
}


internal sealed partial class BoundsResource : PropertyBagBase
{
    private xo boundsValue;

    public BoundsResource(System.Collections.Generic.Dictionary<string, object> properties)
        : base(properties)
    {
        // Reads a nested dictionary stored under a table key in properties and wraps it in an xo.
        // A missing key throws KeyNotFoundException, and a value of another type throws
        // InvalidCastException.
        this.pgc(new xo((System.Collections.Generic.Dictionary<string, object>)properties[StringTable.szd(1625647870)]));
        this.aeot();
    }

    public BoundsResource(Aspose.PSD.Rectangle rectangle = default(Aspose.PSD.Rectangle))
    {
        this.pgc(new xo(rectangle));
        // The value built from the rectangle is written back under the same key that the
        // dictionary constructor reads, so both constructors look at one entry.
        this.uje(StringTable.szd(1625647870), this.pgc().__n4afe97c2b6d8dccec13c47e8());
        this.aeot();
    }
}


internal sealed partial class ColorPaletteScanner : PixelLoaderBase
{
    private readonly Aspose.PSD.IPartialArgb32PixelLoader pixelLoader;
    private readonly int[] paletteEntries;
    private int[] previousRow;
    private int[] currentRow;
    private int index;
    private System.Collections.Generic.IList<int> values;
    private Aspose.PSD.Rectangle area;
    private int rowCount;
    private Aspose.PSD.IColorPalette colorPalette;

    public ColorPaletteScanner(int width, int height, Aspose.PSD.Rectangle area, int depth, Aspose.PSD.IColorPalette palette, Aspose.PSD.IPartialArgb32PixelLoader loader, bool flag, int option1, int option2)
        : base(width, height, depth, area, loader, flag, option1, option2, palette)
    {
        this.pixelLoader = loader;
        // Each row has one extra slot at each end, so a row of width 10 holds 12 ints. Slots 0 and
        // width + 1 are set to bitsD, and pixel data lands in slots 1 to width.
        this.previousRow = new int[width + 2];
        this.currentRow = new int[width + 2];
        this.previousRow[0] = bitsD;
        this.previousRow[width + 1] = bitsD;
        this.currentRow[0] = bitsD;
        this.currentRow[width + 1] = bitsD;
        this.paletteEntries = new int[this.palette.EntriesCount];
        // BlockCopy counts bytes, so the palette's entry count is shifted left by 2 to copy four
        // bytes per ARGB entry.
        System.Buffer.BlockCopy(this.palette.Argb32Entries, 0, this.paletteEntries, 0, this.palette.EntriesCount << 2);
    }

    public override void Process(Aspose.PSD.Rectangle rectangle, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end)
    {
        this.pgm();
        int width = rectangle.Width;
        int pixelCount = width * rectangle.Height;
        // A limit of zero or less disables this check. Otherwise a rectangle with more pixels than
        // the limit raises OutOfMemoryException before anything is copied.
        if (dko.uye() > 0 && pixelCount > dko.uye())
        {
            throw new System.OutOfMemoryException();
        }

        int copyLength = System.Math.Min(this.mak(), width);
        int top = rectangle.Top;
        int left = rectangle.Left;
        // Rows are counted and processed only when the rectangle reaches the right edge given by
        // mak(). Otherwise the data is only copied into the row buffer.
        bool isFullRow = rectangle.Right == this.mak();
        bool fillBorder = false;
        for (var position = 0;
            position < pixelCount || fillBorder; )
        {
            var row = this.currentRow;
            // The first row ever received goes into previousRow, so that the next row can fill
            // currentRow and form a pair.
            if (this.rowCount == 0)
            {
                row = this.previousRow;
            }

            if (fillBorder)
            {
                for (int column = 1;
                    column <= this.mak(); column++)
                {
                    row[column] = bitsD;
                }
            }
            else
            {
                // Offsets are in bytes. Because + binds tighter than <<, the destination is (left
                // + 1) * 4, and the one-slot shift skips the left padding.
                System.Buffer.BlockCopy(pixels, position << 2, row, left + 1 << 2, copyLength << 2);
            }

            position += copyLength;
            if (isFullRow)
            {
                this.rowCount++;
                if (this.rowCount > 1)
                {
                    this.pgm(this.previousRow, this.currentRow);
                    // A row becomes the middle row once the row after it has arrived. For example,
                    // with width 10 and top 0, the second row brings position to 20, giving 20 /
                    // 10 - 2 + 0 = 0.
                    int lineIndex = position / width - 2 + top;
                    this.pgm(lineIndex);
                    // Processing stops at the last row of bounds or at mal() - 1, even if pixels
                    // remain in this call.
                    if (lineIndex == bounds.Bottom - 1 || lineIndex == this.mal() - 1)
                    {
                        break;
                    }

                    // The buffers are swapped instead of copied, so the newest row becomes
                    // previousRow and the older array is reused for the next row.
                    var temporary = this.previousRow;
                    this.previousRow = this.currentRow;
                    this.currentRow = temporary;
                    // After row mal() - 2 is processed, the next pass fills the row with bitsD
                    // instead of pixels. This lets the final row be processed with a padded row
                    // below it, even when position has reached pixelCount.
                    fillBorder = lineIndex == this.mal() - 2;
                }
            }
        }

        this.pgn();
    }

    protected override void ReleaseManagedResources()
    {
        // values is disposed only if the object stored there implements IDisposable, and base
        // cleanup follows in either case.
        if (this.values is System.IDisposable)
        {
            ((System.IDisposable)this.values).Dispose();
        }

        base.ReleaseManagedResources();
    }
}


internal sealed class SmartObjectHandler : IStringProvider
{
    public SmartObjectHandler()
        : base()
    {
    }
}


internal sealed class ChunkReader
{
    private byte[] data;
    private int[] offsets;
    private int position;
    private int length;
    private string[] names;
    private ImageOperationBase operation;
    private int count;
    private MatrixValue matrix;

    public ChunkReader()
        : base()
    {
    }
}

internal sealed class CmykColorModeHandler : ChannelLoaderBase
{
    public CmykColorModeHandler(ICompressionHandler compressionHandler)
        : base(Aspose.PSD.FileFormats.Psd.ColorModes.Cmyk, 8, compressionHandler)
    {
    }
}

internal sealed class ReservedNodeHelper
{
    public ReservedNodeHelper()
        : base()
    {
    }
}



internal sealed class DescriptorHelper
{
    public DescriptorHelper()
        : base()
    {
    }
}


internal sealed class PbkdfFallbackDeriveBytes : System.Security.Cryptography.DeriveBytes
{
    /// <summary>
    /// This flag is shared by every instance. Once Rfc2898DeriveBytes has failed in any instance,
    /// later instances build IteratedKeyDeriver straight away.
    /// </summary>
    private static volatile bool fallbackRequired;
    private System.Security.Cryptography.DeriveBytes deriver;
    private readonly byte[] password;
    private readonly byte[] salt;
    private readonly int iterations;

    public PbkdfFallbackDeriveBytes(byte[] password, byte[] salt, int iterations)
    {
        this.password = password;
        this.salt = salt;
        this.iterations = iterations;
        if (!fallbackRequired)
        {
            // If creating Rfc2898DeriveBytes throws, the exception is swallowed, the static flag
            // is set, and deriver stays null for the fallback below.
            try
            {
                this.deriver = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt, iterations);
            }
            catch
            {
                fallbackRequired = true;
            }
        }

        if (this.deriver == null)
        {
            this.deriver = new IteratedKeyDeriver(password, salt, iterations);
        }
    }

    public override byte[] GetBytes(int count)
    {
        byte[] result = null;
        // Only the Rfc2898 path is guarded. When its GetBytes throws, this instance switches to
        // IteratedKeyDeriver for this call and every later one.
        if (this.deriver is System.Security.Cryptography.Rfc2898DeriveBytes)
        {
            try
            {
                result = this.deriver.GetBytes(count);
            }
            catch
            {
                fallbackRequired = true;
                this.deriver = new IteratedKeyDeriver(this.password, this.salt, this.iterations);
            }
        }

        // The result is null when the fallback deriver is in use or the call above threw, which
        // built it once from the stored password, salt and iteration count.
        if (result == null)
        {
            result = this.deriver.GetBytes(count);
        }

        return result;
    }

    public override void Reset()
    {
        // Reset is not supported, so derived output cannot be restarted on the same instance.
        throw new System.NotSupportedException();
    }
}


internal sealed class NamedResourceGroup : ImageOperationBase
{
    private System.Collections.Generic.List<string> names;
    private System.Collections.Generic.List<ImageOperationBase> operations;

    public NamedResourceGroup(System.Collections.Generic.List<string> names, System.Collections.Generic.List<ImageOperationBase> operations)
    {
        // Both lists are stored as given, so the group shares them with the caller.
        this.names = names;
        this.operations = operations;
    }
}


[System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Property | System.AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
[agt("Autoporter attribute - not needed in java.")]
internal sealed class AutoporterMarkerAttribute : System.Attribute
{
    public AutoporterMarkerAttribute()
    {
    }
}


internal sealed class VectorPathHandler : EmptyBase
{
    public VectorPathHandler()
        : base()
    {
    }
}


internal sealed class ParseFailureException : System.Exception
{
    public ParseFailureException()
        : base()
    {
    }
}


internal sealed class BlendModeHelper
{
    public BlendModeHelper()
        : base()
    {
    }
}


internal sealed class LayerSectionHandler : ImageWriterBase
{
    public LayerSectionHandler()
        : base()
    {
    }
}


internal sealed partial class CheckBoxPresenter : bcq
{
    private readonly bool isChecked;
    private dtn firstNode;
    private dtn secondNode;

    internal CheckBoxPresenter(clp owner, Aspose.Rendering.GarmenixCheckBox checkBox)
        : base(owner, checkBox)
    {
        // The checked state is read once through abmd and stored before pje runs.
        this.isChecked = checkBox.abmd();
        this.pje();
    }
}



internal sealed partial class BlockDescriptor
{
    public bwl mode;
    public int lowerBound;
    public int stride;
    public int upperBound;
    public int capacity;
    private static readonly BlockDescriptor[] configurations;

    static BlockDescriptor()
    {
        // Ten configurations are created once, when the type is initialised. Entry 0 has all zeros
        // and mode Stored. Entries 1 to 3 use Fast, and entries 4 to 9 use Slow.
        configurations = new BlockDescriptor[]{new BlockDescriptor(0, 0, 0, 0, bwl.Stored), new BlockDescriptor(4, 4, 8, 4, bwl.Fast), new BlockDescriptor(4, 5, 16, 8, bwl.Fast), new BlockDescriptor(4, 6, 32, 32, bwl.Fast), new BlockDescriptor(4, 4, 16, 16, bwl.Slow), new BlockDescriptor(8, 16, 32, 32, bwl.Slow), new BlockDescriptor(8, 16, 128, 128, bwl.Slow), new BlockDescriptor(8, 32, 128, 256, bwl.Slow), new BlockDescriptor(32, 128, 258, 1024, bwl.Slow), new BlockDescriptor(32, 258, 258, 4096, bwl.Slow)};
    }

    /// <summary>
    /// The argument order differs from the field order. For example, new BlockDescriptor(4, 5, 16,
    /// 8, Fast) sets lowerBound 4, upperBound 5, capacity 16 and stride 8.
    /// </summary>
    private BlockDescriptor(int lowerBound, int upperBound, int capacity, int stride, bwl mode)
    {
        this.lowerBound = lowerBound;
        this.upperBound = upperBound;
        this.capacity = capacity;
        this.stride = stride;
        this.mode = mode;
    }
}


internal sealed class TileHelper
{
    public TileHelper()
        : base()
    {
    }
}
