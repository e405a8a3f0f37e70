/*
 * Internal helpers for a document conversion and signing library. Trial limits are enforced in two
 * ways: a signature operation reads its document cap from configuration, and TrialLimiter keeps
 * per-instance use counters that are checked against the license type, with two shared instances
 * swapped out when the license state changes. Several static tables map annotation styles,
 * priorities and letters to other values. The remaining types are separate helpers: step lists for
 * conversion pipelines, a key-pair generator, watermark tiling and rotation, black-and-white
 * thresholding, TIFF-style byte-order detection, and PDF metadata-to-signature extraction.
 * LicenseReader must have ReadHeader called before GetLicenseInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;

/// <summary>
/// Signature operation whose trial cap is a document count. Its constructor wires key-material,
/// metadata and signature handlers, plus a content handler and callback, all obtained through
/// TypeCache&lt;T&gt;.GetOrCreate.
/// </summary>
internal sealed class MaxDocumentsTrialRule : SignatureOperation2, IJobHolder
{
    /// <summary>
    /// Holds the writer set by SetCurrentJob, and CurrentJob returns it unchanged. It stays null
    /// until a caller sets it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IDocumentWriter currentJob;

    internal MaxDocumentsTrialRule(ProcessType processType, ChangeKind changeKind, SignatureSettings settings)
        : base(processType, changeKind, TypeCache<KeyMaterialHolder>.GetOrCreate(), TypeCache<MetadataSignatureHandler>.GetOrCreate(), TypeCache<SignatureHandler2>.GetOrCreate(), settings)
    {
        // Runs after the base constructor, so the content handler and callback are attached to an
        // already initialised operation.
        SetContentHandler(TypeCache<ArchiveExtractor>.GetOrCreate());
        SetCallback(TypeCache<PackagePartSerializer>.GetOrCreate());
    }

    public IDocumentWriter CurrentJob()
    {
        return currentJob;
    }

    public void SetCurrentJob(IDocumentWriter job)
    {
        currentJob = job;
    }

    internal override int GetTrialPageLimit()
    {
        // The cap comes from ProbeConfig.Limits at each call rather than from a constant, so a
        // change in configuration takes effect on the next check.
        return ProbeConfig.Limits.GetMaxDocuments();
    }

    internal override string GetTrialPageLimitKey()
    {
        return "GALNORAS.SIGNATURE.TRIALRULE.MAXDOCMSCOUNT";
    }
}

/// <summary>
/// Decodes one value that is either an inline colour or an index into the style cache. Header
/// extension bit 0 chooses which one; the header, reader and style cache all come from the same
/// RecordProcessor.
/// </summary>
internal sealed class LicenseReader
{
    [IndexAttribute]
    private readonly RecordProcessor processor;
    private int index;
    private ArgbColor3 color;
    private bool hasColor;
    private readonly StyleCache styles;
    private readonly BinaryDataReader reader;
    private readonly RecordHeader header;

    public LicenseReader(RecordProcessor processor)
    {
        this.processor = processor;
        header = this.processor.GetAdapter();
        reader = this.processor.GetProvider();
        styles = this.processor.GetHandler();
    }

    /// <summary>
    /// ReadHeader must have run first. Otherwise hasColor is false and index is 0, so the style at
    /// index 0 is returned.
    /// </summary>
    public Brush2 GetLicenseInfo()
    {
        if (hasColor)
        {
            return new TargetHolder(color);
        }
        return styles.GetNol(index);
    }

    /// <summary>
    /// Each call updates only one of color and index; the other keeps its previous value, but
    /// hasColor decides which one GetLicenseInfo uses. The colour bytes are read through
    /// ReadColorBytesReversed, while the index is a plain 32-bit integer.
    /// </summary>
    public void ReadHeader()
    {
        hasColor = header.GetExtensions().IsSet(0);
        if (hasColor)
        {
            color = reader.ReadColorBytesReversed();
            return;
        }
        index = reader.ReadInt32();
    }
}

internal static class ConverterPipelines
{
    /// <summary>
    /// The iterator yields four steps in a fixed order and builds new instances on every
    /// enumeration. The trial page-range step always comes first, and only that step receives the
    /// settings.
    /// </summary>
    public static IEnumerable<IConvertProcessor> CreateConverters(ConverterSettings settings)
    {
        yield return new TrialPageRangeConverter(settings);
        yield return new DefaultPageConverter();
        yield return new ZoomConverter();
        yield return new EncryptionConverter();
    }
}

internal static class LetterClasses
{
    /// <summary>
    /// Both tables are indexed directly by a char. The size of 65536 covers every UTF-16 code unit,
    /// so any char is a valid index.
    /// </summary>
    public static readonly bool[] Vowels;
    public static readonly bool[] Consonants;

    static LetterClasses()
    {
        // Only lowercase ASCII letters are set, so 'A' or any accented letter reads as false. 'y'
        // counts as a vowel, and 'h', 'j', 'w' and 'x' are in neither table.
        Vowels = new bool[65536];
        Vowels['a'] = true;
        Vowels['e'] = true;
        Vowels['i'] = true;
        Vowels['o'] = true;
        Vowels['u'] = true;
        Vowels['y'] = true;

        Consonants = new bool[65536];
        Consonants['b'] = true;
        Consonants['c'] = true;
        Consonants['d'] = true;
        Consonants['f'] = true;
        Consonants['g'] = true;
        Consonants['k'] = true;
        Consonants['l'] = true;
        Consonants['m'] = true;
        Consonants['n'] = true;
        Consonants['p'] = true;
        Consonants['q'] = true;
        Consonants['r'] = true;
        Consonants['s'] = true;
        Consonants['t'] = true;
        Consonants['v'] = true;
        Consonants['z'] = true;
    }
}

/// <summary>
/// Produces a GOST 34.10-style key pair from parameters set by Load. The private value x is drawn
/// in the range 1 to q-1, and the public value is y = a^x mod p.
/// </summary>
internal sealed class BlindingFactorGenerator : IPageSource
{
    private CryptoProPublicKey parameters;

    /// <summary>
    /// A source that is already a CryptoProPublicKey is used as it is. Any other source gives only
    /// its random generator, which is paired with a fixed object identifier.
    /// </summary>
    public void Load(EntropySource source)
    {
        if (source is CryptoProPublicKey)
        {
            parameters = (CryptoProPublicKey)source;
            return;
        }
        var keyParameters = new CryptoProPublicKey(source.Random(), ObjectIdentifiers6.Oid1264322322);
        keyParameters.GetPublicKeyParams().FirstValue().BitLength();
        parameters = keyParameters;
    }

    public LayoutResult GetPage()
    {
        // This needs a prior Load call; with no call, parameters is null here.
        RandomSource2 random = parameters.Random();
        ThreeValueKey keyParams = parameters.GetPublicKeyParams();
        BigNumber q = keyParams.SecondValue();
        BigNumber x;
        // Rejection sampling: 256-bit random values are drawn until one is positive and below q,
        // so 0 and any value at or above q are discarded and drawn again.
        do
        {
            x = new BigNumber(256, random);
        }
        while (x.Sign() < 1 || x.CompareTo(q) >= 0);
        BigNumber p = keyParams.FirstValue();
        BigNumber a = keyParams.ThirdValue();
        BigNumber y = a.ModPow(x, p);
        // When a named parameter set is present, both keys refer to it; otherwise they carry the
        // explicit three-value parameters.
        if (parameters.GetPublicKeyParamSet() != null)
        {
            return new LayoutResult(new Gost3410PublicKeyParameters(y, parameters.GetPublicKeyParamSet()), new Gost3410PrivateKeyParameters(x, parameters.GetPublicKeyParamSet()));
        }
        return new LayoutResult(new Gost3410PublicKeyParameters(y, keyParams), new Gost3410PrivateKeyParameters(x, keyParams));
    }
}

/// <summary>
/// Static lookup tables from annotation models to slide-library enums. Looking up a key that is not
/// present with the indexer throws KeyNotFoundException.
/// </summary>
internal sealed class AnnotationStyleMaps
{
    public static readonly ShapeStateCollector Sentinel = new ShapeStateCollector();
    public static readonly System.Drawing.Color DefaultColor = System.Drawing.Color.Black;
    public static readonly Dictionary<GalnoRas.Annotation.Models.PenStyle, Aspose.Slides.LineDashStyle> PenDashStyles = BuildPenDashStyles();
    public static readonly Dictionary<GalnoRas.Annotation.Models.HorizontalAlignment, Aspose.Slides.TextAlignment> TextAlignments = new Dictionary<GalnoRas.Annotation.Models.HorizontalAlignment, Aspose.Slides.TextAlignment>
    {
        { GalnoRas.Annotation.Models.HorizontalAlignment.Left, Aspose.Slides.TextAlignment.Left },
        { GalnoRas.Annotation.Models.HorizontalAlignment.Center, Aspose.Slides.TextAlignment.Center },
        { GalnoRas.Annotation.Models.HorizontalAlignment.Right, Aspose.Slides.TextAlignment.Right }
    };

    /// <summary>
    /// Returns a new dictionary on each call; PenDashStyles holds the one built at type
    /// initialisation. LongDash maps to LargeDash and DashDotDot to SystemDashDotDot; the other
    /// four styles map to the same-named values.
    /// </summary>
    public static Dictionary<GalnoRas.Annotation.Models.PenStyle, Aspose.Slides.LineDashStyle> BuildPenDashStyles()
    {
        return new Dictionary<GalnoRas.Annotation.Models.PenStyle, Aspose.Slides.LineDashStyle>
        {
            [GalnoRas.Annotation.Models.PenStyle.Solid] = Aspose.Slides.LineDashStyle.Solid,
            [GalnoRas.Annotation.Models.PenStyle.Dash] = Aspose.Slides.LineDashStyle.Dash,
            [GalnoRas.Annotation.Models.PenStyle.DashDot] = Aspose.Slides.LineDashStyle.DashDot,
            [GalnoRas.Annotation.Models.PenStyle.Dot] = Aspose.Slides.LineDashStyle.Dot,
            [GalnoRas.Annotation.Models.PenStyle.LongDash] = Aspose.Slides.LineDashStyle.LargeDash,
            [GalnoRas.Annotation.Models.PenStyle.DashDotDot] = Aspose.Slides.LineDashStyle.SystemDashDotDot
        };
    }
}

/// <summary>
/// Priority codes 0 to 5 map to labels from "n/a" up to "Highest"; codes outside that range have no
/// entry.
/// </summary>
internal sealed class PriorityLabels : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        { 0, "n/a" },
        { 1, "Lowest" },
        { 2, "Low" },
        { 3, "Standard" },
        { 4, "High" },
        { 5, "Highest" }
    };
}

internal abstract class WatermarkRenderer
{
    protected abstract void DrawWatermark(GalnoRas.Watermark.Watermark watermark, ImageContentPart content);

    /// <summary>
    /// Without tile options the watermark is drawn once as it is. With tile options, X, Y and
    /// possibly RotateAngle are overwritten on the same watermark object for each tile before
    /// drawing, so afterwards it keeps the last tile's values. The tiling origin is converted from
    /// pixels to points, and the size comes from the content.
    /// </summary>
    protected void RenderTiled(GalnoRas.Watermark.Watermark watermark, ImageContentPart content, SettingsCollection settings)
    {
        if (watermark.TileOptions != null)
        {
            GalnoRas.Watermark.Watermarks.TileOptions tileOptions = watermark.TileOptions;
            double width = content.GetWidth();
            double height = content.GetHeight();
            double top = UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetY());
            double left = UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetX());
            foreach (Position2 point in WatermarkTiler.ComputeTilePoints(tileOptions, width, height, top, left, watermark.RotateAngle, false))
            {
                watermark.X = point.GetX();
                watermark.Y = point.GetY();
                // Only tile points that carry a Z value change the angle. A point without one
                // reuses whatever angle is set at that moment, which may come from an earlier
                // tile.
                if (point.GetZ().HasValue)
                {
                    watermark.RotateAngle = point.GetZ().Value;
                }
                DrawWatermark(watermark, content);
            }
        }
        else
        {
            DrawWatermark(watermark, content);
        }
    }

    /// <summary>
    /// Rotates around the centre of the given rectangle by moving the centre to the origin,
    /// rotating, and moving it back. For example, x=10, y=20, width=100 and height=50 give a centre
    /// of (60, 45). An angle of exactly zero leaves graphics.Transform untouched.
    /// </summary>
    protected static void ApplyRotation(SelneNo.Graphics graphics, float angle, float x, float y, float width, float height)
    {
        if (Math.Abs(angle) > 0f)
        {
            var matrix = new SelneNo.Matrix();
            float centerX = width / 2f + x;
            float centerY = height / 2f + y;
            matrix.Translate(centerX, centerY);
            matrix.Rotate(angle);
            matrix.Translate(-centerX, -centerY);
            graphics.Transform = matrix;
        }
    }
}

internal sealed class BinarizeEffect : DocumentTransformer
{
    /// <summary>
    /// Runs the grayscale processing first, then sets the overlay threshold to the midpoint of 0 to
    /// 1.
    /// </summary>
    public override void ProcessPackage(ImageProcessor a)
    {
        new ConfigurableProcessor().ProcessPackage(a);
        a.GetOverlay().SetThreshold(0.5f);
    }
    public override ArgbColor3 Transform(ArgbColor3 a)
    {
        // The colour is converted to gray first, so all three channels are equal and checking red
        // alone is enough.
        var gray = new ConfigurableProcessor().Transform(a);
        // 127.5 rounds to 128 under both round-half-to-even and round-half-away-from-zero. Gray
        // values of 128 or more become opaque-preserving white and lower ones black; the original
        // alpha is kept in both cases.
        int threshold = FloatComparer.Round(127.5);
        if (gray.Red2() >= threshold)
            return new ArgbColor3(gray.Alpha(), 255, 255, 255);
        else
            return new ArgbColor3(gray.Alpha(), 0, 0, 0);
    }
}

/// <summary>
/// Represents conversions list which support Page Number options.
/// </summary>
internal sealed class ConversionCatalog3 : ConversionPipeline3
{
    ///<summary>
    ///Conversions.
    ///</summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes),
        FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes)
    );
    /// <summary>
    /// The steps are yielded lazily in this order. GetConverterSettings is read at enumeration
    /// time, and each enumeration builds new instances.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new TiffResolutionConverter();
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new WatermarkApplier3();
    }
    protected override IEnumerable<IConvertProcessor> GetImageSteps()
    {
        yield return new ImageConversionHandler(GetConverterSettings());
        yield return new ImageConversionStep(GetConverterSettings());
    }
    /// <summary>
    /// The trial page-range limit runs after routing and rotation and just before the final step,
    /// so it acts on pages that have already been rotated.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield return new InputStep();
        yield return new ConversionHandlerRouter();
        yield return new PageRotationConverter();
        yield return new TrialPageRangeConverter(GetConverterSettings());
        yield return new FinalizeStep();
    }
}

/// <summary>
/// Trial usage counter.
/// </summary>
internal sealed class TrialLimiter
{
    /// <summary>
    /// Used for counters made by CreateForCurrentMode and for the message text. The shared
    /// unlicensed instances use a limit of 1 instead.
    /// </summary>
    private const int TrialLimit = 4;
    /// <summary>
    /// Number of uses counted so far; it is incremented only inside TryConsume under the lock.
    /// </summary>
    private int count = 0;
    private readonly int limit;
    private readonly bool isLimited;
    /// <summary>
    /// Process-wide counters chosen by the static constructor and replaced by ResetCounters when
    /// the license state changes.
    /// </summary>
    private static TrialLimiter primary;
    private static TrialLimiter secondary;
    /// <summary>
    /// Per-instance lock, so each counter serialises its own increments independently.
    /// </summary>
    private readonly object obj = new object();

    /// <summary>
    /// Prevents a default instance of the <see cref="TrialLimiter"/> class from being created.
    /// </summary>
    private TrialLimiter()
    {
        count = 0;
        limit = int.MaxValue;
        isLimited = false;
    }
    /// <summary>
    /// Prevents a default instance of the <see cref="TrialLimiter" /> class from being created.
    /// </summary>
    /// <param name="limit">The limit.</param>
    private TrialLimiter(int limit)
    {
        count = 0;
        this.limit = limit;
        isLimited = true;
    }
    /// <summary>
    /// Initializes the <see cref="TrialLimiter"/> class.
    /// </summary>
    static TrialLimiter()
    {
        // The license is checked once when the type is first used. Later license changes take
        // effect only through ResetCounters.
        if (LicenseManager.IsLicenseValid())
        {
            primary = new TrialLimiter();
            secondary = new TrialLimiter();
        }
        else
        {
            primary = new TrialLimiter(1);
            secondary = new TrialLimiter(1);
        }
    }
    /// <summary>
    /// Counts one use if the specified license level is allowed.
    /// </summary>
    /// <param name="level">The license level.</param>
    /// <returns><c>true</c> if the use is allowed; otherwise, <c>false</c>.</returns>
    public bool TryConsume(LicenseLevel2 level)
    {
        // Checks first, then increments and checks again under the lock. With a limit of 1, the
        // first call raises count to 1 and returns true (1 is not above 1). The second call raises
        // count to 2 and returns false. Later calls fail before incrementing, so a limit of N
        // allows exactly N successes.
        if (this.IsAllowed(level))
        {
            lock (this.obj)
            {
                this.count++;
                return this.IsAllowed(level);
            }
        }
        return false;
    }
    /// <summary>
    /// Determines whether the specified license level is allowed.
    /// </summary>
    /// <param name="level">The license level.</param>
    /// <returns><c>true</c> if the use is allowed; otherwise, <c>false</c>.</returns>
    public bool IsAllowed(LicenseLevel2 level)
    {
        // None, Trial and Full pass for any requested level; any other license type passes only
        // when it equals level. An unlimited counter never fails the count test, and a limited one
        // passes while count is at most limit.
        var licenseType = LicenseManager.GetLicenseType();
        return (licenseType == LicenseLevel2.None
            || licenseType == LicenseLevel2.Trial
            || licenseType == LicenseLevel2.Full
            || licenseType == level) &&
            (!this.isLimited || (this.isLimited && !(this.count > this.limit)));
    }
    /// <summary>
    /// Gets the limitations message.
    /// </summary>
    /// <returns>The limitations message.</returns>
    public string GetTrialMessage()
    {
        return String.Format("Trial mode allows only {0} replacements", TrialLimit);
    }
    /// <summary>
    /// Gets the static instance.
    /// </summary>
    public static TrialLimiter GetPrimary()
    {
        return TrialLimiter.primary;
    }
    /// <summary>
    /// Gets the saved instance.
    /// </summary>
    public static TrialLimiter GetSecondary()
    {
        return TrialLimiter.secondary;
    }
    /// <summary>
    /// Create new instance with restrictions
    /// </summary>
    /// <returns>New instance</returns>
    internal static TrialLimiter CreateForCurrentMode()
    {
        // Returns a fresh counter starting at 0; it is unlimited when licensed and limited to
        // TrialLimit otherwise.
        if (LicenseManager.IsLicenseValid())
            return new TrialLimiter();
        return new TrialLimiter(TrialLimit);
    }
    /// <summary>
    /// Recreates the shared instances for the current license state, keeping their counts when licensed.
    /// </summary>
    internal static void ResetCounters()
    {
        // When licensed and either shared counter is limited, both are replaced with unlimited
        // counters that keep their counts.
        if (LicenseManager.IsLicenseValid())
        {
            if (TrialLimiter.primary.isLimited || TrialLimiter.secondary.isLimited)
            {
                var newLimiter = new TrialLimiter();

                newLimiter.count = TrialLimiter.secondary.count;
                TrialLimiter.secondary = newLimiter;

                newLimiter = new TrialLimiter();
                newLimiter.count = TrialLimiter.primary.count;
                TrialLimiter.primary = newLimiter;
            }
        }
        // When unlicensed and either shared counter is unlimited, both are replaced with limit-1
        // counters whose counts start again from 0.
        if (!LicenseManager.IsLicenseValid())
        {
            if (!TrialLimiter.primary.isLimited || !TrialLimiter.secondary.isLimited)
            {
                TrialLimiter.secondary = new TrialLimiter(1);
                TrialLimiter.primary = new TrialLimiter(1);
            }
        }
    }
}

/// <summary>
/// Content reader.
/// </summary>
internal sealed class CompressedEntryReader : ContentReader
{
    /// <summary>
    /// Builds a package from a 16-entry node and takes its part 4 as a stream source. The result is
    /// named with the first part's text, and the source stream is wrapped in ZlibStream so reads
    /// return decompressed bytes. An IOException is rethrown as ContentException with the original
    /// as the inner exception.
    /// </summary>
    public NamedBufferedStream ReadCompressedEntry()
    {
        try
        {
            var package = new MetadataPackage2((IRowNode)RandomSource.CreateNode(16));
            var input = package.GetReader();
            var source = (IStreamSource2)input.GetPart(4);
            return new NamedBufferedStream(input.GetFirstPart().ToString(), new ZlibStream(source.OpenStream()));
        }
        catch (System.IO.IOException e)
        {
            throw new ContentException("IOException reading compressed content.", e);
        }
    }
}

internal sealed class ProcessInfo
{
    /// <summary>
    /// Static flag that MarkInitialized sets; nothing shown clears it again.
    /// </summary>
    private static bool initialized = false;
    /// <summary>
    /// Gets the version string.
    /// </summary>
    public static string GetRuntimeDescription()
    {
        var descriptor = ProductDescriptor.GetInstance();
        // If there is no descriptor, both operands are null and string concatenation treats them
        // as empty, so the result is a single space.
        return descriptor?.GetDescription() + " " + descriptor?.GetShortName();
    }
    internal static void MarkInitialized()
    {
        initialized = true;
    }
    internal static bool IsInitialized()
    {
        return initialized;
    }
}

/// <summary>
/// Tiff Header class.
/// </summary>
internal sealed class ByteOrderDetector
{
    private readonly Stream stream;
    /// <summary>
    /// Keeps its default value until a header read succeeds; a failed read does not change it.
    /// </summary>
    private GalnoRas.Metadata.Common.ByteOrder _byteOrder;

    /// <summary>
    /// The first four bytes of the stream must match one of these markers exactly for a header to
    /// be accepted.
    /// </summary>
    internal static readonly byte[] LittleEndianMarker = new byte[] { 0x49, 0x49, 0x2A, 0x00 };
    internal static readonly byte[] BigEndianMarker = new byte[] { 0x4D, 0x4D, 0x00, 0x2A };

    public ByteOrderDetector(System.IO.Stream input)
    {
        if (input == null)
            throw new System.ArgumentNullException("input");

        stream = input;
    }
    public GalnoRas.Metadata.Common.ByteOrder GetByteOrder()
    {
        return _byteOrder;
    }
    /// <summary>
    /// Checks for a header at the start of the stream.
    /// </summary>
    /// <returns><c>True</c> if was found; otherwise, <c>false</c>.</returns>
    public bool HasValidHeader()
    {
        // Reads from the start of the stream and moves the stream position.
        return TryReadHeader(0);
    }
    /// <summary>
    /// Reads header from stream at specific position
    /// </summary>
    public static GalnoRas.Metadata.Common.ByteOrder Detect(Stream stream, long offset)
    {
        var header = new ByteOrderDetector(stream);

        if (!header.TryReadHeader(offset))
            throw new GalnoRas.Metadata.Exceptions.InvalidFormatException("Invalid Raw/EXIF format");

        return header.GetByteOrder();
    }
    /// <summary>
    /// Streams longer than int.MaxValue are rejected before any seek. The stream must support
    /// Length and Seek. A read that returns fewer than four bytes also fails, and so does any four
    /// bytes that match neither marker.
    /// </summary>
    private bool TryReadHeader(long offset)
    {
        var buffer = new byte[4];
        if (stream.Length > int.MaxValue)
        {
            return false;
        }

        stream.Seek(offset, SeekOrigin.Begin);
        if (stream.Read(buffer, 0, 4) != 4)
        {
            return false;
        }

        // The big-endian marker is checked before the little-endian one.
        if (ByteArrayUtilities.AreEqual(buffer, BigEndianMarker))
        {
            _byteOrder = GalnoRas.Metadata.Common.ByteOrder.BigEndian;
            return true;
        }
        else if (ByteArrayUtilities.AreEqual(buffer, LittleEndianMarker))
        {
            _byteOrder = GalnoRas.Metadata.Common.ByteOrder.LittleEndian;
            return true;
        }

        return false;
    }
}

/// <summary>
/// Selector node with a fixed label. Subclasses supply the text placed before and after it.
/// </summary>
internal abstract class NamedElement : SelectorNode
{
    private readonly string label;
    internal abstract string GetPrefix();
    internal abstract string GetSuffix();

    /// <summary>
    /// ctor
    /// </summary>
    protected NamedElement(SubstringView source, SelectorNode parent, string value) : base(source, parent)
    {
        label = value;
    }
    internal string GetLabel()
    {
        return label;
    }
    /// <summary>
    /// Returns a <see cref="T:System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // For example, if GetPrefix returns "[" and GetSuffix returns "]", a label of "a" gives
        // "[a]".
        return string.Format("{0}{1}{2}", GetPrefix(), GetLabel(), GetSuffix());
    }
}

internal sealed class PdfMetadataReader2 : TypeCache<PdfMetadataReader2>, ISignatureFactory
{
    /// <summary>
    /// Returns an empty SignatureInfo when the inner document is not a PDF. For a PDF, signature
    /// entries found by GetAnalyze come first. If there are none, it falls back to the first info
    /// entry, and then to an empty result. When dependsOnLicensing is set, the other metadata
    /// entries are appended to the standards list, which is created if it is missing.
    /// </summary>
    public SignatureInfo CreateSignature(SignatureOperation document, SignatureSettings options, bool dependsOnLicensing)
    {
        SignatureInfo result = null;
        var pdf = document.GetDocument().GetInnerDocument() as DraneZo.Document;
        if (pdf != null)
        {
            var analyze = GetAnalyze(pdf, options, dependsOnLicensing);
            result = analyze.GetInfo();

            if (result == null)
            {
                result = GetFilteredMetadata(pdf, options);
            }

            if (result == null)
            {
                result = new SignatureInfo();
            }
            if (dependsOnLicensing && analyze != null && analyze.GetMetadata()?.Count > 0)
            {
                result.SetStandards(result.GetStandards() ?? new List<MetadataSignature>());

                result.GetStandards().AddRange(analyze.GetMetadata());
            }
        }

        return result ?? new SignatureInfo();
    }
    /// <summary>
    /// Options are attached to every parsed key, including keys that are then skipped. Only the
    /// first info entry in key order is used; the result is null when no key is an info entry.
    /// </summary>
    private SignatureInfo GetFilteredMetadata(DraneZo.Document document, SignatureSettings options)
    {
        PdfMetadataSignature filteredSignature = null;
        SignatureInfo result = null;
        foreach (string key in document.Metadata.Keys)
        {
            filteredSignature = MetadataSignatureSearcher.ParseMetadataKey(key);
            options.AttachTo(filteredSignature);
            if (!SignKeys.IsInfoEntry(filteredSignature.Name))
            {
                continue;
            }
            var propertyValue = document.Metadata[key];
            MetadataSignatureSearcher.ApplyXmpValue(filteredSignature, propertyValue);
            result = MetaInfoEnvelope.FromSignature(filteredSignature).ReadMetaInfo();
            break;
        }

        return result;
    }
    /// <summary>
    /// Signature entries are grouped into one collection. Other non-info entries are kept as
    /// metadata only when dependsOnLicensing is set, and info entries are ignored here. Info is set
    /// only when at least one signature entry was found.
    /// </summary>
    private SignatureContext GetAnalyze(DraneZo.Document document, SignatureSettings options, bool dependsOnLicensing)
    {
        PdfMetadataSignature signature;
        var fullData = new SignatureContext();
        var metadataSignatureCollection = new MetadataSignatureCollection();
        foreach (string key in document.Metadata.Keys)
        {
            signature = MetadataSignatureSearcher.ParseMetadataKey(key);
            var propertyValue = document.Metadata[key];
            if (SignKeys.IsSignatureEntry(signature.Name))
            {
                MetadataSignatureSearcher.AddMetadataSignature(metadataSignatureCollection, signature, propertyValue);
            }
            else if (dependsOnLicensing && !SignKeys.IsInfoEntry(signature.Name))
            {
                MetadataSignatureSearcher.ApplyXmpValue(signature, propertyValue);
                options.AttachTo(signature);
                fullData.GetMetadata().Add(signature);
            }
        }

        if (metadataSignatureCollection.Count > 0)
            fullData.SetInfo(new SignatureInfo(metadataSignatureCollection));

        return fullData;
    }
}
