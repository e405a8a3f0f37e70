/*
 * Groups several unrelated import and rendering helpers. HeaderFooterProcessor turns a header or
 * footer group read from a token stream into a HeaderFooter node. It picks the node type from the
 * group name, sets flags and borders, scans and imports tokens through the reader shared on the
 * context, and then adds the node to the object returned by code.egmr(). ImageFieldProcessor
 * builds an inline image shape for a field and shrinks it through a chain of container limits.
 * LayoutBuilderBase selects a builder by metafile type and falls back to a second builder
 * depending on settings and a reset flag. The rest are small types: a key holder with a validated
 * bit count, an ASN.1 reference sequence, a gamma color transform, byte and string conversions, a
 * region node and a float buffer.
 */
using System;
using System.Drawing;
using System.Text;

internal static class HeaderFooterProcessor
{
    /// <summary>
    /// Returns without changes when the indexer on context.czjb() yields no SectionHeaders, or when
    /// code.egmq() is non-empty and the name is an even one. Otherwise the steps run in a fixed
    /// order: first flags and borders, then the two token scans, then the node is unlinked, any
    /// same-type first-page node is removed, and finally the new node is added.
    /// </summary>
    internal static void LinkHeaderFooter(ImportContext context, FieldCode2 code, string name)
    {
        SectionHeaders headers = context.czjb()[code.egmp(), (string)null, context.cziw(), true] as SectionHeaders;
        if (headers == null)
        {
            return;
        }
        // With a non-empty egmq(), only non-even names get past this check, and
        // GetHeaderFooterType then maps every one of them to HeaderFirst or FooterFirst.
        if (!string.IsNullOrEmpty(code.egmq()) && IsEven(name))
        {
            return;
        }
        ZenbeMex.HeaderFooter headerFooter = new ZenbeMex.HeaderFooter(context.cziy(), GetHeaderFooterType(code, name));
        // The header story is used for names with the header prefix and the footer story
        // otherwise. Either may be null, and then no borders are applied.
        HeaderStory story = IsHeader(name) ? headers.ahrh() : headers.ahri();
        BorderKeys borders = story != null ? story.dwxc() : null;
        if (IsEven(name))
        {
            // An even header or footer sets cwji on the object from context.cziy().fdfb(). This
            // method never clears the flag for other names.
            context.cziy().fdfb().cwji = true;
        }
        if (borders != null)
        {
            // Border settings from the story are applied to the attribute container returned by
            // code.egmr().fimt().
            borders.eeky((AttributeContainer)code.egmr().fimt());
        }
        if (IsFirst(name))
        {
            code.egmr().PageSetup.DifferentFirstPageHeaderFooter = true;
        }
        // Both scans read from the same reader returned by context.czja(), so the formatting-loss
        // scan sees the reader first and content import continues from wherever it leaves it.
        ReportFormattingLoss(context, name);
        ImportContent(context, code, name, headerFooter);
        headerFooter.IsLinkedToPrevious = false;
        // RemoveExisting runs before Add, so a first-page node already held under the same type is
        // removed before the new one is added.
        RemoveExisting(headerFooter, code);
        code.egmr().HeadersFooters.Add(headerFooter);
    }

    /// <summary>
    /// Removes a node only when all three conditions hold: the new node has a first-page type,
    /// code.egmq() is non-empty, and HeadersFooters already holds a node of that type. Example: a
    /// name with the header prefix and neither suffix, with a non-empty egmq(), becomes
    /// HeaderFirst, so an existing HeaderFirst node is removed.
    /// </summary>
    private static void RemoveExisting(ZenbeMex.HeaderFooter headerFooter, FieldCode2 code)
    {
        if (!IsFirstPageType(headerFooter.HeaderFooterType))
        {
            return;
        }
        if (string.IsNullOrEmpty(code.egmq()))
        {
            return;
        }
        ZenbeMex.HeaderFooter existing = code.egmr().HeadersFooters[headerFooter.HeaderFooterType];
        if (existing == null)
        {
            return;
        }
        existing.Remove();
    }

    /// <summary>
    /// Loops while reader.aaux(name) is true and sends each token from aavj() to the importer for
    /// that token. The collection from context.czkc() is emptied first, so entries left by an
    /// earlier call are not seen here.
    /// </summary>
    private static void ImportContent(ImportContext context, FieldCode2 code, string name, ZenbeMex.HeaderFooter headerFooter)
    {
        context.czkc().Clear();
        TokenReader3 reader = context.czja();
        while (reader.aaux(name))
        {
            string token = reader.aavj();
            // Field tokens go to FieldCodeImporter. When it returns false, the reader's aauy() is
            // called, as for unrecognised tokens at the end of the chain.
            if (FieldHelper.agsb(token))
            {
                if (!FieldCodeImporter.ProcessField(context, headerFooter, code, name))
                {
                    context.czja().aauy();
                }
            }
            else if (token == "h" || token == "p")
            {
                // The literal tokens "h" and "p" share the paragraph importer, which receives the
                // token itself.
                RtfParagraphReader.ImportParagraphContent(context, token, headerFooter);
            }
            else if (token == StringTable.cgza(1247038764))
            {
                duo.avaz(context, headerFooter, (ListInfo)null);
            }
            else if (token == StringTable.cgza(1247037764))
            {
                ubv.ejtv(context, headerFooter);
            }
            else if (token == StringTable.cgza(1247021916))
            {
                FieldFormatter.cntv(context, StringTable.cgza(1247021916), headerFooter);
            }
            else if (token == StringTable.cgza(1247345647))
            {
                exx.bcof(context);
            }
            else if (token == StringTable.cgza(1247345617))
            {
                // This branch creates a new Paragraph and appends it to the node before calling
                // qkh.dpxe with it. The next branch calls the overload without a paragraph.
                ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(context.cziy());
                headerFooter.AppendChild<ZenbeMex.Paragraph>(paragraph);
                qkh.dpxe(context, paragraph);
            }
            else if (token == StringTable.cgza(1247345612))
            {
                qkh.dpxe(context);
            }
            else if (token == StringTable.cgza(1247345574))
            {
                qkh.dpxf(context);
            }
            else if (token == StringTable.cgza(1247755467))
            {
                wre.evmr(context);
            }
            else if (token == StringTable.cgza(1247345557)
                || token == StringTable.cgza(1247753199)
                || token == StringTable.cgza(1247755417)
                || token == StringTable.cgza(1247345585)
                || token == StringTable.cgza(1247345529)
                || token == StringTable.cgza(1247345519)
                || token == StringTable.cgza(1247753159)
                || token == StringTable.cgza(1247753130))
            {
                // None of these eight tokens is imported. Each one only raises a DataLoss warning,
                // tagged with the group name and the flag true.
                context.czir(ZenbeMex.WarningType.DataLoss, true, name);
            }
            else
            {
                // Every token not matched above is passed to aauy() on the reader.
                reader.aauy();
            }
        }
    }

    /// <summary>
    /// Raises a MajorFormattingLoss warning, with flag false, for each matching token seen while
    /// reader.aavb() stays true. A group with several matches raises several warnings.
    /// </summary>
    private static void ReportFormattingLoss(ImportContext context, string name)
    {
        TokenReader3 reader = context.czja();
        while (reader.aavb())
        {
            if (reader.aavj() == StringTable.cgza(1247615198))
            {
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, name);
            }
        }
    }

    private static bool IsHeader(string name)
    {
        // The ordinal comparison keeps the prefix test independent of the current culture.
        return name.StartsWith(StringTable.cgza(1246944153), StringComparison.Ordinal);
    }

    private static bool IsEven(string name)
    {
        // IsEven and IsFirst test suffixes of the same name. GetHeaderFooterType checks IsEven
        // first, so a name matching both is treated as even.
        return name.EndsWith(StringTable.cgza(1247345501), StringComparison.Ordinal);
    }

    private static bool IsFirst(string name)
    {
        return name.EndsWith(StringTable.cgza(1247345481), StringComparison.Ordinal);
    }

    /// <summary>
    /// Only HeaderFirst and FooterFirst count here. RemoveExisting returns early for every other
    /// type.
    /// </summary>
    private static bool IsFirstPageType(ZenbeMex.HeaderFooterType type)
    {
        switch (type)
        {
            case ZenbeMex.HeaderFooterType.HeaderFirst:
            case ZenbeMex.HeaderFooterType.FooterFirst:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Precedence is even, then first, then primary. A header-prefixed name with the even suffix
    /// gives HeaderEven even when egmq() is non-empty. A footer name with neither suffix but a
    /// non-empty egmq() gives FooterFirst. A footer name with neither suffix and an empty egmq()
    /// gives FooterPrimary.
    /// </summary>
    private static ZenbeMex.HeaderFooterType GetHeaderFooterType(FieldCode2 code, string name)
    {
        bool isHeader = IsHeader(name);
        if (IsEven(name))
        {
            if (isHeader)
            {
                return ZenbeMex.HeaderFooterType.HeaderEven;
            }
            return ZenbeMex.HeaderFooterType.FooterEven;
        }
        if (IsFirst(name) || !string.IsNullOrEmpty(code.egmq()))
        {
            if (isHeader)
            {
                return ZenbeMex.HeaderFooterType.HeaderFirst;
            }
            return ZenbeMex.HeaderFooterType.FooterFirst;
        }
        if (isHeader)
        {
            return ZenbeMex.HeaderFooterType.HeaderPrimary;
        }
        return ZenbeMex.HeaderFooterType.FooterPrimary;
    }
}

/// <summary>
/// Holds a key, an optional IV, a bit count and a padding flag. Every array stored or returned
/// passes through ArrayComparer.bxfv.
/// </summary>
internal sealed class SecretKeyInfo : KeyParameterBase
{
    private readonly byte[] key;
    private readonly bool hasPadding;
    private readonly int keyBits;
    private readonly byte[] iv;

    /// <summary>
    /// Checks run in order: a null key throws ArgumentNullException, a null iv becomes an empty
    /// array, and bits must be 8, 16, 24 or 32. Any other bits value throws ArgumentException after
    /// the arrays were set, so no instance is returned.
    /// </summary>
    private SecretKeyInfo(byte[] key, byte[] iv, int bits, bool padding)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246149786), StringTable.cgza(1246149702));
        }
        this.key = ArrayComparer.bxfv(key);
        if (iv == null)
        {
            this.iv = new byte[0];
        }
        else
        {
            this.iv = ArrayComparer.bxfv(iv);
        }
        switch (bits)
        {
            case 8:
            case 16:
            case 24:
            case 32:
                keyBits = bits;
                hasPadding = padding;
                return;
        }
        throw new ArgumentException(StringTable.cgza(1246149744));
    }

    /// <summary>
    /// Create uses this value. 32 is one of the four bit counts the constructor accepts.
    /// </summary>
    private static readonly int DefaultKeyBits = 32;

    /// <summary>
    /// CreateWithBits takes any accepted bit count and sets the padding flag. Create fixes 32 bits
    /// and clears the flag.
    /// </summary>
    public static SecretKeyInfo CreateWithBits(byte[] key, byte[] iv, int bits)
    {
        return new SecretKeyInfo(key, iv, bits, true);
    }

    public static SecretKeyInfo Create(byte[] key, byte[] iv)
    {
        return new SecretKeyInfo(key, iv, DefaultKeyBits, false);
    }

    public byte[] GetKey()
    {
        return ArrayComparer.bxfv(key);
    }

    public bool HasPadding()
    {
        return hasPadding;
    }

    public int GetKeyBits()
    {
        return keyBits;
    }

    public byte[] GetIv()
    {
        return ArrayComparer.bxfv(iv);
    }
}

/// <summary>
/// Color transform node whose matrix comes from ColorMatrixFactory.CreateGammaMatrix, with
/// source.aosc() and source.aosb() narrowed to float.
/// </summary>
internal sealed class PageSizeAction : TransformBase2
{
    private readonly cdh source;

    public PageSizeAction(cdh source, IThemeColorMap colorMap)
        : base(colorMap)
    {
        this.source = source;
    }

    public override void ApplyLayout(ExecutionContext context, CompressionMethod compression, ColorConverter converter)
    {
        // Hands the gamma matrix to cyzj on the object returned by context.ajsi().
        context.ajsi().cyzj(CreateMatrix());
    }

    public override ColorValue TransformPoint(ColorValue color, ColorConverter converter)
    {
        return ColorMatrix.esqx(color, CreateMatrix());
    }

    /// <summary>
    /// The matrix is built fresh on every call, so ApplyLayout and TransformPoint use the source's
    /// values at call time, not values captured at construction.
    /// </summary>
    private ColorMatrix CreateMatrix()
    {
        return ColorMatrixFactory.CreateGammaMatrix((float)source.aosc(), (float)source.aosb());
    }

    public override NodeKind3 Kind()
    {
        return NodeKind3.Gamma;
    }
}

/// <summary>
/// Has no members of its own and only passes a fixed string from StringTable to the kzc base.
/// </summary>
internal sealed class PlaceholderNode : kzc
{
    internal PlaceholderNode()
        : base(StringTable.cgza(1247618927))
    {
    }
}

/// <summary>
/// ASN.1 element with a required target and an optional parent. BuildSnapshot encodes them as a DER
/// sequence of one or two items.
/// </summary>
internal sealed class ReferenceWrapper : Asn1Encodable
{
    private readonly ElementRef target;
    private readonly AnchorInfo parent;

    public ReferenceWrapper(ElementRef target)
        : this(target, null)
    {
    }

    public ReferenceWrapper(ElementRef target, AnchorInfo parent)
    {
        // A null target throws ArgumentNullException. The parent may be null and is then left out
        // of the encoding.
        this.target = target ?? throw new ArgumentNullException(StringTable.cgza(1245999108));
        this.parent = parent;
    }

    /// <summary>
    /// A null argument gives null, and an existing ReferenceWrapper is returned as the same
    /// instance. Any other object goes through Asn1Sequence.brye and becomes a target with no
    /// parent.
    /// </summary>
    public static ReferenceWrapper FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        ReferenceWrapper wrapper = obj as ReferenceWrapper;
        if (wrapper != null)
        {
            return wrapper;
        }
        return new ReferenceWrapper(Asn1Sequence.brye(obj));
    }

    /// <summary>
    /// Builds the target from the source and the explicit-tag flag using brye, while FromFlags uses
    /// bryf. Neither sets a parent.
    /// </summary>
    public static ReferenceWrapper FromRange(Source2 source, bool explicitTag)
    {
        return new ReferenceWrapper(Asn1Sequence.brye(source, explicitTag));
    }

    public static ReferenceWrapper FromFlags(Source2 source, bool explicitTag)
    {
        return new ReferenceWrapper(Asn1Sequence.bryf(source, explicitTag));
    }

    public ElementRef GetTarget()
    {
        return target;
    }

    public AnchorInfo GetParent()
    {
        return parent;
    }

    /// <summary>
    /// The target comes first and the parent, when present, second. With a null parent the sequence
    /// has a single element.
    /// </summary>
    public override Asn1Object BuildSnapshot()
    {
        if (parent != null)
        {
            return new DerSequence((Asn1Encodable)target, (Asn1Encodable)parent);
        }
        return new DerSequence((Asn1Encodable)target);
    }
}

/// <summary>
/// Base for metafile builders. Create picks a subclass from the metafile type, Layout produces a
/// brush and scales it to a requested size, and CreateLayout chooses between the subclass result
/// and a fallback.
/// </summary>
internal abstract class LayoutBuilderBase
{
    /// <summary>
    /// Subclasses set this through SetReset. CreateLayout reads it to decide whether the subclass
    /// result is discarded.
    /// </summary>
    private bool isReset;
    private readonly ahc context;
    private readonly sem settings;

    protected abstract GradientBrush BuildResult();

    protected LayoutBuilderBase(ahc context, sem settings)
    {
        this.settings = settings;
        this.context = context;
    }

    /// <summary>
    /// Wmf and WmfPlaceable share one builder type. Any MetafileType value not listed throws
    /// InvalidOperationException.
    /// </summary>
    public static LayoutBuilderBase Create(ahc context, sem settings)
    {
        switch (context.acml().caos())
        {
            case MetafileType.Wmf:
            case MetafileType.WmfPlaceable:
                return new iog(context, settings);
            case MetafileType.EmfPlus:
                return new vdg(context, settings);
            case MetafileType.EmfPlusDual:
                return new ConditionalLayoutStep(context, settings);
            case MetafileType.Emf:
                return new sey(context, settings);
            default:
                throw new InvalidOperationException(StringTable.cgza(1247104806));
        }
    }

    public static LayoutBuilderBase Create(ByteSource2 source, sem settings)
    {
        return Create(source, settings, Size.Empty);
    }

    /// <summary>
    /// The ahc context is built from the source, settings.dwwe(), settings.dwwa() and the size. The
    /// two-argument overload passes Size.Empty.
    /// </summary>
    public static LayoutBuilderBase Create(ByteSource2 source, sem settings, Size size)
    {
        return Create(new ahc(source, settings.dwwe(), settings.dwwa(), size), settings);
    }

    /// <summary>
    /// A null result from CreateLayout is returned as is, and the transform step is skipped.
    /// </summary>
    public GradientBrush Layout(SizeF size)
    {
        GradientBrush result = CreateLayout();
        if (result == null)
        {
            return null;
        }
        ApplyTransform(result, size);
        return result;
    }

    /// <summary>
    /// Creates a TransformMatrix on the brush if it has none. It then appends the matrix from
    /// TransformMatrix.cdov for the document rectangle and an origin rectangle of the requested
    /// size. With MatrixOrder.Append, this matrix applies after any transform the brush already
    /// holds.
    /// </summary>
    private void ApplyTransform(GradientBrush brush, SizeF size)
    {
        if (brush.aifb() == null)
        {
            brush.aifb(new TransformMatrix());
        }
        TransformMatrix matrix = TransformMatrix.cdov((RectangleF)GetDocumentSize().capd(), new RectangleF(PointF.Empty, size));
        brush.aifb().cdov(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
    }

    /// <summary>
    /// If dwwf() is false, the fallback is used and BuildResult is never called. If dwwf() is true,
    /// the subclass result is returned unless the builder is reset and dwwg() is true; in that case
    /// a warning is logged and the fallback replaces the result. IsReset is read after BuildResult,
    /// so a subclass that sets it while building affects this same call.
    /// </summary>
    public virtual GradientBrush CreateLayout()
    {
        if (GetSettings().dwwf())
        {
            GradientBrush result = BuildResult();
            if (!IsReset() || !GetSettings().dwwg())
            {
                return result;
            }
            ReportFallback();
        }
        return BuildFallback();
    }

    /// <summary>
    /// The fallback runs an afu builder on the same context, calling ewne before ewnf produces the
    /// result.
    /// </summary>
    private GradientBrush BuildFallback()
    {
        afu builder = new afu(GetContext());
        builder.ewne();
        return builder.ewnf();
    }

    private void ReportFallback()
    {
        GetContext().acmo().bkak(LogLevel2.Warning, gpu.Metafile, StringTable.cgza(1247095403));
    }

    /// <summary>
    /// Despite its name, this returns the ByteSource2 held by the context. Create switches on its
    /// caos(), and ApplyTransform takes the document rectangle from its capd().
    /// </summary>
    public ByteSource2 GetDocumentSize()
    {
        return GetContext().acml();
    }

    public bool IsReset()
    {
        return isReset;
    }

    protected void SetReset(bool value)
    {
        isReset = value;
    }

    protected ahc GetContext()
    {
        return context;
    }

    protected sem GetSettings()
    {
        return settings;
    }
}

internal sealed partial class ImageFieldProcessor
{
    /// <summary>
    /// field and imageField are the same object seen through two types, because Resolve casts its
    /// one argument to hmi.
    /// </summary>
    private readonly ZenbeMex.Fields.Field field;
    private readonly hmi imageField;

    private ImageFieldProcessor(ZenbeMex.Fields.Field field, hmi imageField)
    {
        this.field = field;
        this.imageField = imageField;
    }

    internal static syl Resolve(ZenbeMex.Fields.Field field)
    {
        ImageFieldProcessor processor = new ImageFieldProcessor(field, (hmi)field);
        return processor.CreateResult();
    }

    /// <summary>
    /// If fjzb is empty, a gwf error result is returned. If bytes are present, the shape gets the
    /// fitted size and, unless fjzc is set, the bytes themselves. No bytes with fjzc clear gives a
    /// gwf error, while no bytes with fjzc set keeps the 216 by 216 default. Every path that passes
    /// these checks returns a wmc wrapping the shape.
    /// </summary>
    private syl CreateResult()
    {
        string fileName = imageField.fjzb;
        if (!TextUtilities.HasContent(fileName))
        {
            return new gwf(field, StringTable.cgza(1247237490));
        }
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(field.ffdp(), ZenbeMex.Drawing.ShapeType.Image);
        SetDefaultSize(shape);
        shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;
        shape.ImageData.SourceFullName = fileName;
        // fehr() may return null, and the branches below treat null and non-null differently.
        byte[] imageBytes = shape.ImageData.fehr();
        if (imageBytes != null)
        {
            ImageSize size = GetFittedSize(imageBytes);
            shape.feub(size.awnl());
            shape.feuc(size.awnm());
            // With fjzc set, the bytes are read only to compute the size and are not assigned to
            // ImageBytes.
            if (!imageField.fjzc)
            {
                try
                {
                    shape.ImageData.ImageBytes = imageBytes;
                }
                catch (omy)
                {
                    // If assigning the bytes throws omy, ffdg() decides the outcome. Either a wr
                    // result is returned for the field, or the shape is kept with its size reset
                    // to the 216 by 216 default, dropping the fitted size.
                    if (field.ffdg())
                    {
                        return new wr(field);
                    }
                    SetDefaultSize(shape);
                }
            }
        }
        else if (!imageField.fjzc)
        {
            return new gwf(field, StringTable.cgza(1247237490));
        }
        return new wmc(field, new amv(new BarcodeResult(shape, shape)));
    }

    /// <summary>
    /// feub and feuc are the same setters that later receive the fitted size's awnl() and awnm().
    /// </summary>
    private static void SetDefaultSize(ZenbeMex.Drawing.Shape shape)
    {
        shape.feub(216d);
        shape.feuc(216d);
    }

    private ImageSize GetFittedSize(byte[] imageBytes)
    {
        ImageInfo3 info = BytesHelper.abon(imageBytes);
        ImageSize size = new ImageSize(info.evvj(), info.evvk());
        return this.FitSize(size);
    }

    /// <summary>
    /// Each step receives the previous step's result, so a later limit applies to an already
    /// reduced size. The order is parent shape, frame, cell, then page.
    /// </summary>
    private ImageSize FitSize(ImageSize size)
    {
        size = this.FitToParentShape(size);
        size = this.FitToParagraph(size);
        size = this.FitToCell(size);
        size = this.FitToPage(size);
        return size;
    }

    private ImageSize FitToParentShape(ImageSize size)
    {
        // Applies only when the field's paragraph sits directly inside a Shape. That shape's Width
        // and Height then serve as the limits.
        ZenbeMex.Drawing.Shape parentShape = field.Start.ParentParagraph.ParentNode as ZenbeMex.Drawing.Shape;
        if (parentShape == null)
        {
            return size;
        }
        return LimitSize(size, parentShape.Width, parentShape.Height);
    }

    /// <summary>
    /// If cgin() is false, the size is unchanged. Otherwise cgiu() chooses between FitToSizedFrame
    /// and FitToFrame, and both switch on the height rule from fhnq(). Any height rule other than
    /// Exactly, AtLeast or Auto throws ArgumentOutOfRangeException.
    /// </summary>
    private ImageSize FitToParagraph(ImageSize size)
    {
        ZenbeMex.Paragraph paragraph = field.Start.ParentParagraph;
        ParagraphFormat2 format = paragraph.fhlu();
        if (!format.cgin())
        {
            return size;
        }
        if (!format.cgiu())
        {
            return FitToFrame(paragraph.ParagraphFormat, size);
        }
        return FitToSizedFrame(paragraph.ParagraphFormat, size);
    }

    /// <summary>
    /// Exactly limits both the width from fhnp() and the height from fhnr(). AtLeast and Auto limit
    /// only the width.
    /// </summary>
    private static ImageSize FitToSizedFrame(ZenbeMex.ParagraphFormat format, ImageSize size)
    {
        switch (format.fhnq())
        {
            case ZenbeMex.HeightRule.Exactly:
                return FitToFrameBox(format, size);
            case ZenbeMex.HeightRule.AtLeast:
            case ZenbeMex.HeightRule.Auto:
                return FitToFrameWidth(format, size);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Only Exactly limits here, and only the height. AtLeast and Auto leave the size unchanged.
    /// </summary>
    private static ImageSize FitToFrame(ZenbeMex.ParagraphFormat format, ImageSize size)
    {
        switch (format.fhnq())
        {
            case ZenbeMex.HeightRule.Exactly:
                return FitToFrameHeight(format, size);
            case ZenbeMex.HeightRule.AtLeast:
            case ZenbeMex.HeightRule.Auto:
                return size;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private static ImageSize FitToFrameBox(ZenbeMex.ParagraphFormat format, ImageSize size)
    {
        return LimitSize(size, format.fhnp(), format.fhnr());
    }

    private static ImageSize FitToFrameWidth(ZenbeMex.ParagraphFormat format, ImageSize size)
    {
        double width = format.fhnp();
        return LimitWidth(size, width);
    }

    private static ImageSize FitToFrameHeight(ZenbeMex.ParagraphFormat format, ImageSize size)
    {
        double height = format.fhnr();
        return LimitHeight(size, height);
    }

    /// <summary>
    /// No limit applies outside a table cell or when the table allows auto-fit. Otherwise the limit
    /// is the cell width minus both paddings: for example, width 100 with paddings 5.4 and 5.4
    /// gives 89.2.
    /// </summary>
    private ImageSize FitToCell(ImageSize size)
    {
        ZenbeMex.Tables.Cell cell = field.Start.ParentParagraph.fhln();
        if (cell == null)
        {
            return size;
        }
        if (cell.ParentRow.ParentTable.AllowAutoFit)
        {
            return size;
        }
        ZenbeMex.Tables.CellFormat format = cell.CellFormat;
        double width = format.Width - format.LeftPadding - format.RightPadding;
        return LimitWidth(size, width);
    }

    private ImageSize FitToPage(ImageSize size)
    {
        // The limits are fhki() and fhkj() from the PageSetup of the nearest Section ancestor.
        ZenbeMex.Section section = (ZenbeMex.Section)field.Start.GetAncestor(ZenbeMex.NodeType.Section);
        return LimitSize(size, (double)section.PageSetup.fhki(), (double)section.PageSetup.fhkj());
    }

    /// <summary>
    /// The test is strictly less-than, so a height equal to the limit still goes through
    /// awnl(scale) with scale 1.
    /// </summary>
    private static ImageSize LimitHeight(ImageSize size, double maxHeight)
    {
        if (size.awnm() < maxHeight)
        {
            return size;
        }
        double scale = maxHeight / size.awnm();
        return size.awnl(scale);
    }

    private static ImageSize LimitWidth(ImageSize size, double maxWidth)
    {
        if (size.awnl() < maxWidth)
        {
            return size;
        }
        double scale = maxWidth / size.awnl();
        return size.awnl(scale);
    }

    /// <summary>
    /// The size is unchanged only when both sides are under their limits. Otherwise the smaller of
    /// the two ratios is used: for example, 800 by 600 against 400 by 400 gives ratios 0.5 and
    /// 0.667, so awnl(0.5) is called.
    /// </summary>
    private static ImageSize LimitSize(ImageSize size, double maxWidth, double maxHeight)
    {
        if (size.awnl() < maxWidth && size.awnm() < maxHeight)
        {
            return size;
        }
        double scale = Math.Min(maxWidth / size.awnl(), maxHeight / size.awnm());
        return size.awnl(scale);
    }

    private sealed partial class ImageSize
    {
        /// <summary>
        /// The fitting code reads awnl() and awnm() as width and height, and calls awnl(double)
        /// with a scale factor to produce its result.
        /// </summary>
        private readonly double width;
        private readonly double height;

        public ImageSize(double width, double height)
        {
            this.width = width;
            this.height = height;
        }
    }
}

/// <summary>
/// The hand-written loops map each byte to the char with the same code (0 to 255) and back. The
/// other methods call the framework's ASCII and UTF-8 encodings.
/// </summary>
internal static class ByteStringConverter
{
    /// <summary>
    /// Reserves room for count more chars before appending. Reads bytes[offset] through
    /// bytes[offset + count - 1], so that range must lie inside the array; otherwise
    /// IndexOutOfRangeException is thrown after earlier chars were already appended.
    /// </summary>
    internal static void AppendBytes(StringBuilder builder, byte[] bytes, int offset, int count)
    {
        builder.EnsureCapacity(builder.Length + count);
        for (int i = 0; i < count; i++)
        {
            builder.Append(Convert.ToChar(bytes[offset + i]));
        }
    }

    /// <summary>
    /// Tests exact ordinal equality with each candidate, not substrings. An empty candidates array
    /// gives false.
    /// </summary>
    internal static bool ContainsAny(string value, string[] candidates)
    {
        foreach (string candidate in candidates)
        {
            if (value == candidate)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each byte yields one char of the same code, so byte 0xE9 becomes U+00E9.
    /// </summary>
    public static string BytesToLatin1String(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246205680));
        }
        int length = bytes.Length;
        char[] chars = new char[length];
        for (int i = 0; i < length; i++)
        {
            chars[i] = Convert.ToChar(bytes[i]);
        }
        return new string(chars);
    }

    public static string BytesRangeToLatin1String(byte[] bytes, int offset, int count)
    {
        // ArrayComparer.bxgb is called with the same array, offset and count before any element is
        // read.
        ArrayComparer.bxgb<byte>(bytes, offset, count);
        char[] chars = new char[count];
        for (int i = 0; i < count; i++)
        {
            chars[i] = Convert.ToChar(bytes[offset + i]);
        }
        return new string(chars);
    }

    /// <summary>
    /// Convert.ToByte throws OverflowException for any char above U+00FF. Only chars in the 0 to
    /// 255 range, such as those produced by the byte-to-char methods above, convert back.
    /// </summary>
    public static byte[] CharsToBytes(char[] chars)
    {
        byte[] bytes = new byte[chars.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = Convert.ToByte(chars[i]);
        }
        return bytes;
    }

    /// <summary>
    /// Applies the same per-char rule as CharsToBytes to a string.
    /// </summary>
    public static byte[] StringToBytes(string text)
    {
        byte[] bytes = new byte[text.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = Convert.ToByte(text[i]);
        }
        return bytes;
    }

    /// <summary>
    /// The ASCII encoding turns bytes above 0x7F into '?' when decoding and chars above U+007F into
    /// '?' bytes when encoding. It does not throw like the per-byte methods above.
    /// </summary>
    public static string AsciiBytesToString(byte[] bytes)
    {
        return Encoding.ASCII.GetString(bytes);
    }

    public static byte[] CharsToAsciiBytes(char[] chars)
    {
        return Encoding.ASCII.GetBytes(chars);
    }

    public static byte[] AsciiStringToBytes(string text)
    {
        return Encoding.ASCII.GetBytes(text);
    }

    /// <summary>
    /// UTF-8 decoding replaces invalid byte sequences with U+FFFD instead of throwing.
    /// </summary>
    public static string Utf8BytesToString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public static string Utf8RangeToString(byte[] bytes, int offset, int count)
    {
        return Encoding.UTF8.GetString(bytes, offset, count);
    }

    public static byte[] CharsToUtf8Bytes(char[] chars)
    {
        return Encoding.UTF8.GetBytes(chars);
    }

    public static byte[] Utf8StringToBytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }
}

internal sealed class RegionShape : anj
{
    private readonly Item2 source;

    /// <summary>
    /// The bounds go to adxp before the source item is stored.
    /// </summary>
    public RegionShape(Item2 source, RectangleF bounds)
    {
        adxp(bounds);
        this.source = source;
    }

    public Item2 GetSource()
    {
        return source;
    }

    /// <summary>
    /// The region is empty when there is no source. Otherwise the source's adxw() decides.
    /// </summary>
    public override bool IsEmpty()
    {
        if (GetSource() != null)
        {
            return GetSource().adxw();
        }
        return true;
    }

    /// <summary>
    /// The visitor is called only when the source's dwzo() is uuf.Region. Other kinds are skipped
    /// without a call.
    /// </summary>
    public override void Accept(NodeVisitor5 visitor)
    {
        if (GetSource().dwzo() == uuf.Region)
        {
            visitor.Visit(this);
        }
    }
}

/// <summary>
/// Float buffer whose length, fixed at construction, is also passed to the vie base.
/// </summary>
internal abstract class ValueBuffer : vie
{
    public float[] Values;

    protected internal ValueBuffer(CurveHelper helper, int count)
        : base(helper, count)
    {
        Values = new float[count];
    }

    /// <summary>
    /// A dmof equal to 1 selects sfd. Every other value, including 0, selects vua.
    /// </summary>
    public static ValueBuffer Create(CurveHelper helper, int count)
    {
        if (helper.dmof == 1)
        {
            return new sfd(helper, count);
        }
        return new vua(helper, count);
    }

    /// <summary>
    /// Valid indices run from 0 to count - 1. Any other index throws IndexOutOfRangeException.
    /// </summary>
    public float GetValue(int index)
    {
        return Values[index];
    }
}
