/*
 * Holds several small internal types that work independently of one another. They are a label
 * table for integer mode values, a lookup from media-type strings to viewer file types, a
 * single-color replacement transformer, and a conversion pipeline with a static source/target
 * catalog. The rest are an XML reader for annotation redactions, a wrapper that unpacks an
 * enveloped-data item when it is built, a mutable extraction request, a named node base with
 * case-insensitive equality, a generic key/value holder, and doctype markup delimiters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using GalnoRas.Conversion.FileTypes;
using ViewerFileType = GalnoRas.Viewer.FileType;
using ConversionFileType = GalnoRas.Conversion.FileTypes.FileType;

/// <summary>
/// Supplies display labels for mode values 0, 1 and 2; any other integer has no entry in the table
/// below.
/// </summary>
internal sealed class ModeLabels3 : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Hidden from the debugger's variable views; holds exactly three entries, so lookups for
    /// values outside 0 to 2 find nothing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
    {
        { 0, "Standard" },
        { 1, "Manual" },
        { 2, "Custom" }
    };
}

/// <summary>
/// Resolves a media-type string to a viewer file type through one static table. Callers should test
/// with IsSupportedMediaType before calling GetFileType, because only the first returns false for
/// unknown input.
/// </summary>
internal static class MimeTypes
{
    /// <summary>
    /// Uses the default string comparer, so lookups are ordinal and case-sensitive: "Image/PNG"
    /// does not match "image/png". Many keys share one value, such as the seven CDR entries or both
    /// TAR entries, so the table cannot be reversed to give a single media type per file type.
    /// </summary>
    private static readonly Dictionary<string, ViewerFileType> fileTypesByMediaType = new Dictionary<string, ViewerFileType>
    {
        { "application/zip", ViewerFileType.ZIP },
        { "application/x-tar", ViewerFileType.TAR },
        { "application/tar+gzip", ViewerFileType.TGZ },
        { "application/x-gtar", ViewerFileType.TXZ },
        { "application/x-xz", ViewerFileType.XZ },
        { "application/tar", ViewerFileType.TAR },
        { "application/x-bzip2", ViewerFileType.BZ2 },
        { "application/x-rar-compressed", ViewerFileType.RAR },
        { "application/gzip", ViewerFileType.GZ },
        { "application/x-cpio", ViewerFileType.CPIO },
        { "application/vnd.efi.iso", ViewerFileType.Iso },
        { "image/vnd.dxf", ViewerFileType.DXF },
        { "image/vnd.dwg", ViewerFileType.DWG },
        { "model/stl", ViewerFileType.STL },
        { "drawing/x-dwf", ViewerFileType.DWF },
        { "model/vnd.dwf", ViewerFileType.DWF },
        { "model/vnd.dwfx", ViewerFileType.DWFX },
        { "image/vnd.dgn", ViewerFileType.DGN },
        { "application/vnd.hp-HPGL", ViewerFileType.PLT },
        { "application/vnd.visio", ViewerFileType.VSD },
        { "application/x-visio", ViewerFileType.VSD },
        { "application/vnd.ms-visio.drawing.macroEnabled.main+xml", ViewerFileType.VSDM },
        { "application/vnd.ms-visio.template.macroEnabled.main+xml", ViewerFileType.VSTM },
        { "application/vnd.ms-visio.stencil.macroEnabled.main+xml", ViewerFileType.VSSM },
        { "application/epub+zip", ViewerFileType.EPUB },
        { "application/x-mobipocket-ebook", ViewerFileType.MOBI },
        { "application/vnd.amazon.mobi8-ebook", ViewerFileType.AZW3 },
        { "application/vnd.ms-outlook", ViewerFileType.MSG },
        { "message/rfc822", ViewerFileType.EML },
        { "message/x-emlx", ViewerFileType.EMLX },
        { "image/tiff", ViewerFileType.TIFF },
        { "image/jls", ViewerFileType.JLS },
        { "image/jpeg", ViewerFileType.JPG },
        { "image/png", ViewerFileType.PNG },
        { "image/gif", ViewerFileType.GIF },
        { "image/bmp", ViewerFileType.BMP },
        { "image/x-tga", ViewerFileType.TGA },
        { "image/x-targa", ViewerFileType.TGA },
        { "image/x-icon", ViewerFileType.ICO },
        { "image/jp2", ViewerFileType.JP2 },
        { "image/jpx", ViewerFileType.JPX },
        { "image/jpm", ViewerFileType.JPM },
        { "application/x-msmetafile", ViewerFileType.WMF },
        { "application/x-ms-wmz", ViewerFileType.WMZ },
        { "image/webp", ViewerFileType.WEBP },
        { "application/cdr", ViewerFileType.CDR },
        { "application/coreldraw", ViewerFileType.CDR },
        { "application/x-cdr", ViewerFileType.CDR },
        { "application/x-coreldraw", ViewerFileType.CDR },
        { "image/cdr", ViewerFileType.CDR },
        { "image/x-cdr", ViewerFileType.CDR },
        { "zz-application/zz-winassoc-cdr", ViewerFileType.CDR },
        { "image/x-cmx", ViewerFileType.CMX },
        { "application/x-cmx", ViewerFileType.CMX },
        { "application/cmx", ViewerFileType.CMX },
        { "drawing/cmx", ViewerFileType.CMX },
        { "image/vnd.djvu", ViewerFileType.DJVU },
        { "image/cgm", ViewerFileType.CGM },
        { "application/pcl", ViewerFileType.PCL },
        { "application/x-pcl", ViewerFileType.PCL },
        { "application/vnd.hp-pcl", ViewerFileType.PCL },
        { "image/vnd.adobe.photoshop", ViewerFileType.PSD },
        { "application/illustrator", ViewerFileType.AI },
        { "application/postscript", ViewerFileType.PS },
        { "application/vnd.oasis.opendocument.graphics", ViewerFileType.ODG },
        { "image/svg+xml", ViewerFileType.SVG },
        { "application/vnd.oasis.opendocument.graphics-template", ViewerFileType.OTG },
        { "text/html", ViewerFileType.HTML },
        { "application/x-mimearchive", ViewerFileType.MHT },
        { "application/xml", ViewerFileType.XML },
        { "application/msonenote", ViewerFileType.ONE },
        { "application/pdf", ViewerFileType.PDF },
        { "application/vnd.ms-xpsdocument", ViewerFileType.XPS },
        { "application/oxps", ViewerFileType.OXPS },
        { "application/x-tex", ViewerFileType.TEX },
        { "application/vnd.ms-powerpoint", ViewerFileType.PPT },
        { "application/vnd.openxmlformats-officedocument.presentationml.presentation", ViewerFileType.PPTX },
        { "application/vnd.openxmlformats-officedocument.presentationml.slideshow", ViewerFileType.PPSX },
        { "application/vnd.oasis.opendocument.presentation", ViewerFileType.ODP },
        { "application/vnd.ms-powerpoint.presentation.macroEnabled.12", ViewerFileType.PPTM },
        { "application/vnd.openxmlformats-officedocument.presentationml.template", ViewerFileType.POTX },
        { "application/vnd.ms-powerpoint.template.macroEnabled.12", ViewerFileType.POTM },
        { "application/vnd.ms-powerpoint.slideshow.macroEnabled.12", ViewerFileType.PPSM },
        { "application/vnd.oasis.opendocument.presentation-template", ViewerFileType.OTP },
        { "application/vnd.ms-excel", ViewerFileType.XLS },
        { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ViewerFileType.XLSX },
        { "application/vnd.ms-excel.sheet.macroenabled.12", ViewerFileType.XLSM },
        { "application/vnd.ms-excel.sheet.binary.macroenabled.12", ViewerFileType.XLSB },
        { "text/csv", ViewerFileType.CSV },
        { "text/tab-separated-values", ViewerFileType.GARVIRA },
        { "application/vnd.oasis.opendocument.spreadsheet", ViewerFileType.ODS },
        { "application/vnd.oasis.opendocument.spreadsheet-template", ViewerFileType.OTS },
        { "application/vnd.ms-excel.addin.macroenabled.12", ViewerFileType.XLAM },
        { "application/vnd.ms-excel.template.macroEnabled.12", ViewerFileType.XLTM },
        { "application/vnd.openxmlformats-officedocument.spreadsheetml.template", ViewerFileType.XLTX },
        { "application/vnd.sun.xml.calc", ViewerFileType.SXC },
        { "vnd.apple.numbers", ViewerFileType.NUMBERS },
        { "application/vnd.ms-project", ViewerFileType.MPP },
        { "application/x-project", ViewerFileType.MPT },
        { "text/markdown", ViewerFileType.MD },
        { "application/msword", ViewerFileType.DOC },
        { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ViewerFileType.DOCX },
        { "application/vnd.ms-htmlhelp", ViewerFileType.CHM },
        { "application/vnd.ms-word.document.macroenabled.12", ViewerFileType.DOCM },
        { "application/vnd.openxmlformats-officedocument.wordprocessingml.template", ViewerFileType.DOTX },
        { "application/vnd.ms-word.template.macroenabled.12", ViewerFileType.DOTM },
        { "application/rtf", ViewerFileType.RTF },
        { "text/plain", ViewerFileType.TXT },
        { "text/rfc822-headers", ViewerFileType.TXT },
        { "application/vnd.oasis.opendocument.text", ViewerFileType.ODT },
        { "application/vnd.oasis.opendocument.text-template", ViewerFileType.OTT },
        { "text/x-vcard", ViewerFileType.VCF },
        { "text/vcard", ViewerFileType.VCF }
    };

    /// <summary>
    /// Null or empty input throws instead of returning false; any other string returns true only
    /// when it is an exact key, e.g. "image/x-targa" gives true.
    /// </summary>
    public static bool IsSupportedMediaType(string mediaType)
    {
        if (string.IsNullOrEmpty(mediaType))
        {
            throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "mediaType");
        }
        return fileTypesByMediaType.ContainsKey(mediaType);
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a type absent from the table. For
    /// example, "image/x-targa" returns TGA, while "image/targa" throws.
    /// </summary>
    public static ViewerFileType GetFileType(string mediaType)
    {
        if (string.IsNullOrEmpty(mediaType))
        {
            throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "mediaType");
        }
        return fileTypesByMediaType[mediaType];
    }
}

/// <summary>
/// Replaces one source color with one target color in two ways: ProcessPackage hands the pair to
/// the processor's overlay filter, and Transform swaps matching colors one value at a time.
/// </summary>
internal sealed class PairRewriter : DocumentTransformer
{
    private ArgbColor3 sourceColor;
    private ArgbColor3 targetColor;
    /// <summary>
    /// Always a one-element array built in the constructor from the source and target colors; no
    /// public member changes it afterwards.
    /// </summary>
    private EndpointPair[] pairs;

    public PairRewriter(ArgbColor3 source, ArgbColor3 target)
    {
        SetSourceColor(source);
        SetTargetColor(target);
        // Must run after both setters, because the pair reads the source and target back through
        // the getters; reversing the order would build the pair from default field values.
        SetPairs(new EndpointPair[] { new EndpointPair(GetSourceColor(), GetTargetColor()) });
    }

    public override void ProcessPackage(ImageProcessor processor)
    {
        ColorFilter filter = processor.GetOverlay();
        // Passes the single source/target pair held in pairs to the filter obtained from the
        // processor.
        filter.bhbf(GetPairs());
    }

    public override ArgbColor3 Transform(ArgbColor3 color)
    {
        // Only a value equal to the source color is replaced. Every other color, including the
        // target color itself, is returned unchanged, so applying Transform twice gives the same
        // result as once.
        if (color.Equals((object)GetSourceColor()))
        {
            return GetTargetColor();
        }
        return color;
    }

    private ArgbColor3 GetSourceColor()
    {
        return sourceColor;
    }

    private void SetSourceColor(ArgbColor3 value)
    {
        sourceColor = value;
    }

    private ArgbColor3 GetTargetColor()
    {
        return targetColor;
    }

    private void SetTargetColor(ArgbColor3 value)
    {
        targetColor = value;
    }

    private EndpointPair[] GetPairs()
    {
        return pairs;
    }

    private void SetPairs(EndpointPair[] value)
    {
        pairs = value;
    }
}

/// <summary>
/// Defines the conversion routes for this pipeline together with three ordered groups of processors
/// that run with the converter settings.
/// </summary>
internal sealed class ConversionCatalog8 : ConversionPipeline3
{
    /// <summary>
    /// Computed once by the static constructor and shared by every instance.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions;

    static ConversionCatalog8()
    {
        // These three email types go into CreateExcludingEnumerable for the source side. The
        // target side uses ImageFileType.ExcludedTargetTypes, and CreatePrimaryPairs combines the
        // two sequences.
        ConversionFileType[] sources = new EmailFileType[] { EmailFileType.Pst, EmailFileType.Ost, EmailFileType.Olm };
        Conversions = ConversionPair.CreatePrimaryPairs(
            ConversionFileType.CreateExcludingEnumerable<EmailFileType>(sources),
            ConversionFileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));
    }

    /// <summary>
    /// The methods below are iterators, so each enumeration creates new processor instances and
    /// calls GetConverterSettings again; nothing is cached between passes.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new ConverterOptionsHolder(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new WatermarkApplier();
    }

    /// <summary>
    /// Yields two image-specific processors, each built with the current converter settings.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield return new ImageConversionHandler(GetConverterSettings());
        yield return new ImageConversionStep(GetConverterSettings());
    }

    /// <summary>
    /// Yields the steps in this fixed order: input first, then routing to a handler, page rotation,
    /// trial page range, and the finalize step last. Moving the input or finalize steps would
    /// change what the later steps receive.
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
/// Reads an annotation redaction from an XML element named by GetName. Its regular expression
/// attribute is required, and its replacement attribute is optional.
/// </summary>
internal sealed class AnnotationRedactionLoader : RedactionOptionsSerializer
{
    public override string GetName()
    {
        return "annotationRedaction";
    }

    public override Type GetRedactionType()
    {
        return typeof(GalnoRas.Redaction.Redactions.AnnotationRedaction);
    }

    /// <summary>
    /// XmlElement.GetAttribute returns an empty string for a missing attribute, so a missing
    /// replacement becomes "" rather than null, while a missing or empty expression reaches the
    /// throw.
    /// </summary>
    public override GalnoRas.Redaction.Redaction ReadRedaction(XmlElement element)
    {
        string replacement = element.GetAttribute("replacement");
        string expression = element.GetAttribute("regularExpression");
        if (!string.IsNullOrEmpty(expression))
        {
            return new GalnoRas.Redaction.Redactions.AnnotationRedaction(expression, replacement);
        }
        throw new GalnoRas.Redaction.Exceptions.GalnoRasRedactionException("AnnotationRedaction is missing its mandatory attribute: regular expression.");
    }
}

/// <summary>
/// Unpacks an enveloped-data structure from a sequence item once, in the constructor. It keeps the
/// encryption algorithm descriptor, the document built from the recipients, and the envelope's
/// optional unprotected attributes.
/// </summary>
internal sealed class DocumentContext2
{
    internal GroupedLookup document;
    internal SequenceItem sourceFile;
    private CssValueTerm descriptor;
    private Asn1Collection unprotectedAttributes;

    /// <summary>
    /// All parsing happens here, so a malformed item makes the constructor throw and no partly
    /// built context is returned. The descriptor must be read before the state object is created,
    /// because the state takes it together with the reader.
    /// </summary>
    public DocumentContext2(SequenceItem item)
    {
        sourceFile = item;
        EnvelopedData envelope = EnvelopedData.FromObject((object)item.GetContent7());
        Asn1Collection recipients = envelope.GetRecipients();
        EncryptedContentInfo2 content = envelope.GetEncryptedContent();
        descriptor = content.GetEncryptionAlgorithm();
        // Wraps the bytes obtained from the encrypted content's attribute accessor in a stream
        // source. That source feeds the state object used to build the document.
        ContentReader2 reader = new ByteArrayStreamSource(content.GetUnprotectedAttributes().__n3111df9b852a10b7c684f11e());
        IEntryProvider2 state = new CipherFactory2.DocumentState(descriptor, reader);
        document = CipherFactory2.cgtd(recipients, state);
        // Read from the envelope itself, not from the encrypted content, and may be null;
        // GetPageInfo checks for that.
        unprotectedAttributes = envelope.GetUnprotectedAttributes();
    }

    public CssValueTerm GetDescriptor()
    {
        return descriptor;
    }

    public string GetSourceName()
    {
        // Derived on each call from the head of the stored algorithm descriptor; nothing is
        // cached.
        return descriptor.GetHead().afqf();
    }

    public GroupedLookup GetDocument()
    {
        return document;
    }

    public SequenceItem GetSourceFile()
    {
        return sourceFile;
    }

    /// <summary>
    /// Returns null when the envelope had no unprotected attributes; otherwise it builds a new
    /// wrapper on every call.
    /// </summary>
    public AttributeCollection3 GetPageInfo()
    {
        if (unprotectedAttributes == null)
        {
            return null;
        }
        return new AttributeCollection3(unprotectedAttributes);
    }

    /// <summary>
    /// Delegates to the source item each time, so the result reflects that item rather than a copy
    /// taken at construction.
    /// </summary>
    public byte[] GetSourceBytes()
    {
        return sourceFile.GetBytes();
    }
}

/// <summary>
/// Plain mutable request for an extraction. Offset and length start at 0, the label starts null,
/// and options start as a fresh instance.
/// </summary>
internal sealed class ExtractionRequest
{
    private long startOffset;
    private string label;
    private ExtractionOptions3 options;
    private long length;

    public ExtractionRequest()
    {
        options = new ExtractionOptions3();
    }

    public long GetStartOffset()
    {
        return startOffset;
    }

    public void SetStartOffset(long value)
    {
        startOffset = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public ExtractionOptions3 GetOptions()
    {
        return options;
    }

    /// <summary>
    /// Accepts any value, including null, so a caller that replaces the options loses the default
    /// instance made by the constructor.
    /// </summary>
    public void SetOptions(ExtractionOptions3 value)
    {
        options = value;
    }

    public long GetLength()
    {
        return length;
    }

    public void SetLength(long value)
    {
        length = value;
    }
}

/// <summary>
/// Base for named nodes. Both serialization paths go through HtmlSerializer, and equality compares
/// runtime type and name.
/// </summary>
internal abstract class NamedItem2 : DocumentNode2, IEquatable<NamedItem2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected string name;

    public abstract bool HasContent();

    public string GetName3()
    {
        return name;
    }

    /// <summary>
    /// Builds the whole element as a string, passing the empty flag taken from attributes. WriteCss
    /// passes the same flag but streams to a writer instead.
    /// </summary>
    public override string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.SerializeElementToString(this, attributes.GetIsEmpty()).ToString();
    }

    public override void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteElement(this, attributes.GetIsEmpty(), writer);
    }

    /// <summary>
    /// Two items are equal only when their runtime types match exactly and their names match
    /// ignoring case. For example, names "Body" and "BODY" on the same subclass are equal, but the
    /// same name on two different subclasses is not. Two null names also compare equal.
    /// </summary>
    public bool Equals(NamedItem2 other)
    {
        if (other == null)
        {
            return false;
        }
        if (GetType() != other.GetType())
        {
            return false;
        }
        return string.Equals(name, other.name, StringComparison.OrdinalIgnoreCase);
    }
}

/// <summary>
/// Holds a value-type key, a value and an optional untyped tag; all three can be changed through
/// public setters after construction.
/// </summary>
internal class TypedPair<TKey, TValue> where TKey : struct
{
    private TKey key;
    private TValue value;
    private object tag;

    /// <summary>
    /// Performs no null check, so a null value is accepted here, unlike the three-argument
    /// constructor.
    /// </summary>
    protected TypedPair(TKey key, TValue value)
    {
        SetKey(key);
        SetValue(value);
    }

    protected TypedPair(TKey key, TValue value, object tag)
    {
        // Rejects a null value before any field is set, reporting the parameter name as "object".
        Guard.ThrowIfNull(value, "object");
        SetKey(key);
        SetValue(value);
        SetTag(tag);
    }

    public TKey GetKey()
    {
        return key;
    }

    public void SetKey(TKey newKey)
    {
        key = newKey;
    }

    public TValue GetValue()
    {
        return value;
    }

    public void SetValue(TValue newValue)
    {
        value = newValue;
    }

    public object GetTag()
    {
        return tag;
    }

    public void SetTag(object newTag)
    {
        tag = newTag;
    }

    /// <summary>
    /// Formats the key in brackets followed by the value; for example, key 3 and value "abc" give
    /// "[3] abc". The tag is not included.
    /// </summary>
    public override string ToString()
    {
        return string.Format("[{0}] {1}", GetKey(), GetValue());
    }
}

/// <summary>
/// Supplies the fixed delimiters for a doctype declaration: the opening literal below and the
/// closing "&gt;" from GetSuffix.
/// </summary>
internal sealed class DoctypeMarkup : NamedElement
{
    internal override string __n210ce1befd1cfef5e9a4630b()
    {
        return "<!DOCTYPE";
    }

    internal override string GetSuffix()
    {
        return ">";
    }
}
