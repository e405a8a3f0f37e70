/*
 * Gathers several independent internal helpers used in document conversion and signing.
 * ConversionCatalog2 declares which source formats convert to which image targets, and it supplies
 * the processor sequences that its pipeline base class asks for. FormatDetector samples the start
 * of a stream once in its constructor and rewinds it; Detect later classifies that sample as RTF,
 * comma or semicolon delimited, tab delimited, or unknown. CertificateContext wraps a signed-data
 * structure, builds its signer list and stores on first request and caches them, and its static
 * With methods build copies with replaced signers or replaced certificate and CRL sets. The
 * remaining classes generate element names, delete a matching free-text annotation, track a
 * record's payload length against its original, and index shapes per cell behind a one-cell cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using DraneZo.Annotations;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using Shape = Aspose.Cells.Drawing.Shape;

/// <summary>
/// Each override below is an iterator that yields its processors in a fixed order. It calls
/// GetConverterSettings separately for each processor that takes settings.
/// </summary>
internal sealed class ConversionCatalog2 : ConversionPipeline3
{
    /// <summary>
    /// Uses XML and JSON as sources and pairs them with every image file type except those listed
    /// in ImageFileType.ExcludedTargetTypes. The field is assigned once, when the type is
    /// initialized.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        new FileType[] { WebFileType.Xml, WebFileType.Json },
        FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));

    /// <summary>
    /// Because this is an iterator, the five processors are created each time the sequence is
    /// enumerated, not when the method is called.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new QuavaLioptionsResolver(GetConverterSettings());
        yield return new TiffResolutionConverter();
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new SpreadsheetConverter2();
        yield return new PostConversionStep();
    }

    protected override IEnumerable<IConvertProcessor> GetHandlers()
    {
        yield return new ImageConversionHandler(GetConverterSettings());
        yield return new ImageConversionStep(GetConverterSettings());
    }

    /// <summary>
    /// Yields input, routing, rotation, trial page range and finalize steps. As with the other
    /// iterators, enumerating twice creates new instances.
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
/// The constructor reads at most three text lines, and reads none if the stream loads as an image.
/// Detect and its helpers look only at the first of those lines.
/// </summary>
internal sealed class FormatDetector
{
    private List<string> lines;
    private bool isImageFile;
    /// <summary>
    /// Matches a whole line made of runs of non-separator characters, each ended by a single comma,
    /// semicolon or tab or by the end of the line. The named group records the separators.
    /// </summary>
    private readonly Regex separatorRegex = new Regex("^([^,;\\t]*((?<sep>[,;\\t]{1})|$))+$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    /// <summary>
    /// Requires the line to start with the RTF header word, then allows any number of backslash
    /// control words before the deflang word. IgnoreCase makes the whole match case-insensitive.
    /// </summary>
    private readonly Regex rtfRegex = new Regex("^{\\\\rtf1(\\\\[^\\\\]+)*\\\\deflang", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    public FormatDetector(Stream stream)
    {
        SetLines(new List<string>());
        // Saves the caller's position so that the finally block can rewind to it after sampling. A
        // stream that can't seek is left wherever reading stopped.
        long position = stream.Position;
        try
        {
            // Image detection runs first. When it succeeds no text lines are read, and Detect then
            // returns Unknown.
            SetIsImageFile(SelneNo.Image.CanLoad(stream));
            if (!GetIsImageFile())
            {
                // The reader is not disposed, because disposing a StreamReader closes the
                // underlying stream. Any bytes it buffers past the third line are undone by the
                // seek in the finally block.
                StreamReader reader = new StreamReader(stream);
                // Stops after three lines or at the end of the stream, so an empty stream leaves
                // the list empty.
                while (!reader.EndOfStream && GetLines().Count < 3)
                {
                    GetLines().Add(reader.ReadLine());
                }
            }
        }
        finally
        {
            if (stream.CanSeek)
            {
                stream.Seek(position, SeekOrigin.Begin);
            }
        }
    }

    protected List<string> GetLines()
    {
        return lines;
    }

    protected void SetLines(List<string> value)
    {
        lines = value;
    }

    protected bool GetIsImageFile()
    {
        return isImageFile;
    }

    protected void SetIsImageFile(bool value)
    {
        isImageFile = value;
    }

    public DetectionResult2 Detect()
    {
        // An image, an empty sample or a binary container all give Unknown. Otherwise RTF is tried
        // before delimiters, so a first line that matches the RTF header is never reported as
        // delimited.
        DetectionResult2 result = DetectionResult2.Unknown;
        if (!GetIsImageFile())
        {
            if (GetLines().Count > 0 && !IsBinaryContainer())
            {
                result = DetectRtf();
                if (result != DetectionResult2.Rtf)
                {
                    result = DetectDelimited();
                }
            }
        }
        return result;
    }

    private DetectionResult2 DetectDelimited()
    {
        string firstLine = GetLines()[0];
        // The "sep" group captures every separator, but Value holds only the last capture, so the
        // last separator on the first line decides. For example "a\tb,c" gives Csv and "a,b\tc"
        // gives Garvira. A line with no separator still matches with an empty group and falls through
        // to Unknown.
        Match match = separatorRegex.Match(firstLine);
        if (match != null && match.Success)
        {
            // Comma and semicolon are treated alike, and both map to Csv.
            switch (match.Groups["sep"].Value)
            {
                case ",":
                case ";":
                    return DetectionResult2.Csv;
                case "\t":
                    return DetectionResult2.Garvira;
            }
        }
        return DetectionResult2.Unknown;
    }

    private DetectionResult2 DetectRtf()
    {
        if (rtfRegex.IsMatch(GetLines()[0]))
        {
            return DetectionResult2.Rtf;
        }
        return DetectionResult2.Unknown;
    }

    /// <summary>
    /// A null or empty first line does not count as binary. A line containing ".numbers" is
    /// excluded even when one of the two fixed prefixes matches, so it goes on to the RTF and
    /// delimiter checks.
    /// </summary>
    private bool IsBinaryContainer()
    {
        string firstLine = GetLines()[0];
        return !string.IsNullOrEmpty(firstLine) && !firstLine.Contains(".numbers") && (firstLine.StartsWith("\u0011ࡱ") || firstLine.StartsWith("PK\u0003\u0004"));
    }
}

/// <summary>
/// Holds a content-info sequence and the signed-data group parsed from it. Signers and the three
/// stores are built on first request and then cached in fields, so later calls return the cached
/// store and ignore their type argument.
/// </summary>
internal sealed class CertificateContext
{
    private readonly ContentSourceBase signedContent;
    private ChildTagGroup signedData;
    private SequenceItem contentInfo;
    private MultiValueIndex signers;
    private ICollectionProvider certificateStore;
    private ICollectionProvider crlStore;
    private ICollectionProvider attributeStore;
    private IDictionary hashes;

    private static readonly PathResolver2 resolver = PathResolver2.Instance;

    /// <summary>
    /// Used by the With methods. It copies the structure, the content and the signers, but not the
    /// digest map or the cached stores, so the copy rebuilds its stores on demand.
    /// </summary>
    private CertificateContext(CertificateContext source)
    {
        signedData = source.signedData;
        contentInfo = source.contentInfo;
        signedContent = source.signedContent;
        signers = source.signers;
    }

    public CertificateContext(ContentSourceBase content, SequenceItem sequence)
    {
        signedContent = content;
        contentInfo = sequence;
        signedData = ChildTagGroup.Create(contentInfo.GetContent7());
    }

    /// <summary>
    /// Keeps no signed content. GetCertificates instead builds each signer from a precomputed hash,
    /// looked up by that signer's digest algorithm id.
    /// </summary>
    public CertificateContext(IDictionary digests, SequenceItem sequence)
    {
        hashes = digests;
        contentInfo = sequence;
        signedData = ChildTagGroup.Create(contentInfo.GetContent7());
    }

    public CertificateContext(SequenceItem sequence)
    {
        contentInfo = sequence;
        signedData = ChildTagGroup.Create(contentInfo.GetContent7());
        // The signed content is taken from the payload of the second element when that payload
        // exists; otherwise signedContent stays null.
        if (signedData.Second().GetContent7() != null)
        {
            // The payload must be a DerOctets2, otherwise this cast throws InvalidCastException.
            signedContent = new ByteArrayStreamSource(((DerOctets2)signedData.Second().GetContent7()).GetEncoded());
        }
    }

    public int GetVersion()
    {
        return signedData.Kind().GetValue().ToInt32();
    }

    public MultiValueIndex GetCertificates()
    {
        // Built once. With no digest map, each signer entry gets the attached content and a null
        // hash; with a digest map, it gets null content and the hash for its algorithm.
        if (signers == null)
        {
            IList list = EnvironmentHelpers.NewList();
            foreach (object item in signedData.Child())
            {
                CompositeFilter info = CompositeFilter.FromObject(item);
                ObjectIdentifier contentType = signedData.Second().GetTag();
                if (hashes == null)
                {
                    list.Add(new SignerEntry(info, contentType, signedContent, null));
                }
                else
                {
                    byte[] hash = (byte[])hashes[info.GetTarget().GetAlgorithm().GetId()];
                    list.Add(new SignerEntry(info, contentType, null, new BinaryPayload3(hash)));
                }
            }
            signers = new MultiValueIndex(list);
        }
        return signers;
    }

    public ICollectionProvider CreateCertificateStore(string type)
    {
        if (certificateStore == null)
        {
            certificateStore = resolver.CreateCertificateStore(type, signedData.FirstChild());
        }
        return certificateStore;
    }

    public ICollectionProvider CreateCrlStore(string type)
    {
        if (crlStore == null)
        {
            crlStore = resolver.CreateCrlStore(type, signedData.FirstChild());
        }
        return crlStore;
    }

    public ICollectionProvider CreateAttributeStore(string type)
    {
        if (attributeStore == null)
        {
            attributeStore = resolver.CreateAttributeStore(type, signedData.SecondChild());
        }
        return attributeStore;
    }

    public string GetSignerName()
    {
        return signedData.Second().GetTag().GetId();
    }

    public ObjectIdentifier GetSignerIdentity()
    {
        return signedData.Second().GetTag();
    }

    public ContentSourceBase GetStore()
    {
        return signedContent;
    }

    public SequenceItem GetCredential()
    {
        return contentInfo;
    }

    public byte[] GetEncoded()
    {
        return contentInfo.GetBytes();
    }

    /// <summary>
    /// Rebuilds the signed-data sequence. Element 0 is kept, element 1 becomes the new
    /// digest-algorithm set, elements 2 through the second-to-last are copied unchanged, and the
    /// last element becomes the new signer-info set. For example, in a six-element sequence indices
    /// 2 to 4 are copied and index 5 is replaced.
    /// </summary>
    public static CertificateContext WithCertificates(CertificateContext source, MultiValueIndex newSigners)
    {
        CertificateContext result = new CertificateContext(source);
        result.signers = newSigners;
        ItemList digestAlgorithms = new ItemList(new AsnEncodable[0]);
        ItemList signerInfos = new ItemList(new AsnEncodable[0]);
        foreach (SignerEntry signer in newSigners.GetItems())
        {
            // Each signer's digest algorithm passes through resolver.FixAlgorithmId before it is
            // added. Signer infos are added in the same order as their digest algorithms.
            digestAlgorithms.AddRange(new AsnEncodable[] { resolver.FixAlgorithmId(signer.GetDigestAlgorithm()) });
            signerInfos.AddRange(new AsnEncodable[] { signer.ToSignerInfo() });
        }
        Asn1Collection digestSet = new ElementList(digestAlgorithms);
        Asn1Collection signerSet = new ElementList(signerInfos);
        EncodableSequence sequence = (EncodableSequence)source.signedData.GetContent();
        ItemList items = new ItemList(new AsnEncodable[] { sequence[0], digestSet });
        for (int i = 2; i != sequence.GetCount() - 1; i++)
        {
            items.AddRange(new AsnEncodable[] { sequence[i] });
        }
        items.AddRange(new AsnEncodable[] { signerSet });
        // Wraps the rebuilt items in a BerSequence. It then rebuilds the content-info with the
        // original tag, so that GetEncoded returns the updated structure.
        result.signedData = ChildTagGroup.Create(new BerSequence(items));
        result.contentInfo = new SequenceItem(result.contentInfo.GetTag(), result.signedData);
        return result;
    }

    public static CertificateContext WithStores(CertificateContext source, ICollectionProvider certificates, ICollectionProvider crls, ICollectionProvider attributeCertificates)
    {
        // Attribute certificates can't be replaced, so a non-null argument throws before anything
        // is built.
        if (attributeCertificates != null)
        {
            throw EnvironmentHelpers.CreateNotImplemented("Currently can't replace attribute certificates");
        }
        CertificateContext result = new CertificateContext(source);
        Asn1Collection certificateSet = null;
        Asn1Collection crlSet = null;
        try
        {
            Asn1Collection set = CmsEnvelopeEncoder.CreateSetFromList(CmsEnvelopeEncoder.GetCertificatesFromStore(certificates));
            // A store that yields no entries leaves that set null instead of passing an empty set.
            if (set.GetCount() != 0)
            {
                certificateSet = set;
            }
        }
        catch (StoreException e)
        {
            // Store failures are rethrown as ContentException, with the original exception as the
            // inner exception.
            throw new ContentException("error getting certificates from store", e);
        }
        try
        {
            Asn1Collection set = CmsEnvelopeEncoder.CreateSetFromList(CmsEnvelopeEncoder.GetCrlsFromStore(crls));
            if (set.GetCount() != 0)
            {
                crlSet = set;
            }
        }
        catch (StoreException e)
        {
            throw new ContentException("error getting CRLs from store", e);
        }
        ChildTagGroup old = source.signedData;
        // Keeps the first two elements and the signer infos of the old group, and puts the new
        // certificate and CRL sets in their places. The private constructor has already copied the
        // signers from the source.
        result.signedData = new ChildTagGroup(old.First(), old.Second(), certificateSet, crlSet, old.Child());
        result.contentInfo = new SequenceItem(result.contentInfo.GetTag(), result.signedData);
        return result;
    }
}

internal sealed partial class ShapeKind : HtmlDataAttribute
{
    /// <summary>
    /// Each factory below creates a new instance with one of these attribute names. It returns the
    /// result of SetValue cast with as, so it gives null if SetValue returns anything other than a
    /// ShapeKind.
    /// </summary>
    internal static readonly ShapeKind FigureKind = new ShapeKind("shape-figure");
    internal static readonly ShapeKind NameKind = new ShapeKind("shape-name");
    internal static readonly ShapeKind PlaceholderKind = new ShapeKind("shape-placeholder");

    /// <summary>
    /// FromCode and Parse both use the shape-figure name; they differ only in taking an int code or
    /// a string.
    /// </summary>
    internal static ShapeKind FromCode(int code)
    {
        ShapeKind kind = new ShapeKind("shape-figure");
        return kind.SetValue(code) as ShapeKind;
    }

    internal static ShapeKind Parse(string value)
    {
        ShapeKind kind = new ShapeKind("shape-figure");
        return kind.SetValue(value) as ShapeKind;
    }

    internal static ShapeKind ParseName(string value)
    {
        ShapeKind kind = new ShapeKind("shape-name");
        return kind.SetValue(value) as ShapeKind;
    }

    internal static ShapeKind ParsePlaceholder(string value)
    {
        ShapeKind kind = new ShapeKind("shape-placeholder");
        return kind.SetValue(value) as ShapeKind;
    }
}

/// <summary>
/// Keeps the length given at construction next to a current length that can be adjusted later, so
/// that changes can be detected.
/// </summary>
internal abstract class VersionedRecord : AlignedSegment2
{
    private readonly uint originalLength;
    private uint length;

    protected VersionedRecord(uint id, uint payloadLength) : base(id)
    {
        originalLength = payloadLength;
        length = payloadLength;
    }

    public override uint GetPayloadLength()
    {
        return length;
    }

    /// <summary>
    /// Returns false for every instance unless a subclass overrides it.
    /// </summary>
    public override bool IsValid()
    {
        return false;
    }

    /// <summary>
    /// Reports a change when GetId() differs from Offset() or the length differs from the original.
    /// For example, a record built with 100 that gets AdvanceVersion(8) and then AdvanceVersion(-8)
    /// is back at 100, and with a matching id it reports no change.
    /// </summary>
    public virtual bool HasChanged()
    {
        if (GetId() != Offset())
        {
            return true;
        }
        return originalLength != length;
    }

    public void AdvanceVersion(int delta)
    {
        // Passes the unsigned length and the signed delta to OffsetMath2.AddToOffset, which
        // computes the new length.
        length = OffsetMath2.AddToOffset(length, delta);
    }
}

/// <summary>
/// Only the name-count map is guarded by a lock. SyncRoot is static, so that lock is shared by all
/// instances. The image and style counters use Interlocked; MakeUnique and NextNumber use neither.
/// </summary>
internal sealed class NameGenerator
{
    private int imageCounter;
    private int styleCounter;
    private int primaryNumber;
    private int secondaryNumber;
    private readonly Dictionary<string, int> nameCounts = new Dictionary<string, int>();
    private string prefix = string.Empty;
    private readonly Dictionary<string, int> uniqueNames = new Dictionary<string, int>();

    private static readonly object SyncRoot = new object();

    internal string GetPrefix()
    {
        return prefix;
    }

    /// <summary>
    /// Null or empty clears the prefix. Otherwise only the first character is checked, and it must
    /// be a letter or an underscore; the rest of the string is accepted as it is.
    /// </summary>
    internal void SetPrefix(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            prefix = string.Empty;
            return;
        }
        char first = value[0];
        if (!char.IsLetter(first) && first != '_')
        {
            throw new ArgumentException("Specified prefix is invalid - first character should be a letter or a '_' (underscore)");
        }
        prefix = value;
    }

    internal string GetNameFor(CssNodeBase targetElement)
    {
        if (targetElement == null)
        {
            throw new ArgumentNullException("targetElement");
        }
        return CreateName(targetElement.GetTagName());
    }

    /// <summary>
    /// Creates an instance of T only to read its tag name.
    /// </summary>
    internal string GetNameFor<T>() where T : CssNodeBase, new()
    {
        CssNodeBase element = Activator.CreateInstance<T>();
        return CreateName(element.GetTagName());
    }

    internal string NextImageName()
    {
        // Interlocked.Increment returns the incremented value, so the names run image1, image2 and
        // so on.
        return "image" + Interlocked.Increment(ref imageCounter).ToString();
    }

    internal string NextStyleName()
    {
        return "style" + Interlocked.Increment(ref styleCounter).ToString();
    }

    /// <summary>
    /// The first request for a name returns it unchanged and stores 1. Later requests append the
    /// stored count and then increment it, giving "a", "a_1", "a_2".
    /// </summary>
    internal string MakeUnique(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException();
        }
        string result;
        if (!uniqueNames.ContainsKey(name))
        {
            uniqueNames.Add(name, 1);
            result = name;
        }
        else
        {
            int count = uniqueNames[name];
            result = string.Format("{0}_{1}", name, count);
            uniqueNames[name] = count + 1;
        }
        return result;
    }

    /// <summary>
    /// Zero means the sequence hasn't started. The first call returns startNumber; later calls
    /// ignore startNumber and return the previous value plus one. For example, NextNumber(5, true)
    /// gives 5, then NextNumber(1, true) gives 6. The primary and secondary sequences are
    /// independent.
    /// </summary>
    internal int NextNumber(int startNumber, bool primary)
    {
        if (startNumber < 1)
        {
            throw new ArgumentOutOfRangeException("startNumber");
        }
        if (primary)
        {
            if (primaryNumber == 0)
            {
                primaryNumber = startNumber;
                return startNumber;
            }
            primaryNumber = primaryNumber + 1;
            return primaryNumber;
        }
        if (secondaryNumber == 0)
        {
            secondaryNumber = startNumber;
            return startNumber;
        }
        secondaryNumber = secondaryNumber + 1;
        return secondaryNumber;
    }

    /// <summary>
    /// The suffix is the count for the mapped base name, padded to at least three digits. For
    /// example, "p" gives para001 and a later "h1" gives para002, since both map to para. The
    /// current prefix is added when the name is returned.
    /// </summary>
    private string CreateName(string tagName)
    {
        string baseName = MapTagName(tagName);
        string suffix;
        lock (SyncRoot)
        {
            if (nameCounts.ContainsKey(baseName))
            {
                nameCounts[baseName] = nameCounts[baseName] + 1;
                suffix = nameCounts[baseName].ToString("000");
            }
            else
            {
                nameCounts.Add(baseName, 1);
                suffix = 1.ToString("000");
            }
        }
        return prefix + baseName + suffix;
    }

    /// <summary>
    /// Whitespace-only tag names throw. Matching is case-sensitive, so "SPAN" is returned
    /// unchanged.
    /// </summary>
    private static string MapTagName(string tagName)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(tagName))
        {
            throw new ArgumentException();
        }
        switch (tagName)
        {
            case "span":
                return "text";
            case "tr":
                return "row";
            case "td":
                return "cell";
            case "li":
                return "item";
            case "p":
            case "h1":
            case "h2":
            case "h3":
            case "h4":
            case "h5":
            case "h6":
                return "para";
            case "ol":
            case "ul":
                return "list";
            default:
                return tagName;
        }
    }
}

/// <summary>
/// Removes at most one annotation, so the result is 0 or 1. It deletes the first free-text
/// annotation on the meta-info's page whose contents and rectangle pass
/// StampPlacement.IsTextMetaInfoAt with the argument 2.
/// </summary>
internal sealed class FreeTextAnnotationCleaner : TypeCache<FreeTextAnnotationCleaner>, SignatureWriter
{
    public int RemoveFreeTextAnnotation(PdfPageSource2 source, TextSignatureMetaInfo metaInfo)
    {
        int removed = 0;
        DraneZo.Page page = source.GetPage(metaInfo.PageNumber);
        foreach (Annotation annotation in page.Annotations)
        {
            FreeTextAnnotation freeText = annotation as FreeTextAnnotation;
            if (freeText != null && StampPlacement.IsTextMetaInfoAt(metaInfo, freeText.Contents, page, freeText.Rect, 2))
            {
                page.Annotations.Delete(freeText);
                removed++;
                // Breaking right after Delete also stops the loop from continuing over the
                // collection it just changed.
                break;
            }
        }
        return removed;
    }
}

/// <summary>
/// Each cell in the sparse matrix holds either one Shape or, from the second shape on, an
/// ArrayList. AddShape and GetShape share a cache of the last cell and its entry, so repeated calls
/// for the same cell skip the matrix lookup.
/// </summary>
internal sealed class ShapeIndex
{
    private Shape cachedShape;
    private ArrayList cachedList;
    private readonly SparseMatrix<object> shapes = new SparseMatrix<object>();
    /// <summary>
    /// Both start at int.MinValue, so the first call reads from the matrix unless it uses exactly
    /// that row and column.
    /// </summary>
    private int lastRow = int.MinValue;
    private int lastColumn = int.MinValue;

    internal void AddShape(int row, int column, Shape shape)
    {
        Shape single = null;
        ArrayList list = null;
        // On a cache hit the cached shape or list is used directly. Both methods update the cache
        // together with the matrix, so it matches the stored entry.
        if (row == lastRow && column == lastColumn)
        {
            single = cachedShape;
            list = cachedList;
        }
        else
        {
            object existing = shapes[row, column];
            if (existing != null)
            {
                single = existing as Shape;
                if (single == null)
                {
                    list = (ArrayList)existing;
                }
            }
        }
        // When a second shape arrives, the stored single shape is promoted to a two-element list.
        // The earlier shape stays at index 0.
        if (single != null)
        {
            list = new ArrayList();
            list.Add(single);
            list.Add(shape);
            shapes[row, column] = list;
        }
        else if (list != null)
        {
            list.Add(shape);
        }
        else
        {
            shapes[row, column] = shape;
        }
        lastRow = row;
        lastColumn = column;
        // Points the cache at what the cell now holds: the lone shape if this was the first,
        // otherwise the list.
        cachedShape = list == null ? shape : null;
        cachedList = list;
    }

    internal Shape GetShape(int row, int column, int index)
    {
        if (row != lastRow || column != lastColumn)
        {
            lastRow = row;
            lastColumn = column;
            cachedShape = null;
            cachedList = null;
            object existing = shapes[row, column];
            if (existing != null)
            {
                cachedShape = existing as Shape;
                if (cachedShape == null)
                {
                    cachedList = (ArrayList)existing;
                }
            }
        }
        // A single shape answers only to index 0. An index out of range or an empty cell gives
        // null rather than throwing.
        if (cachedShape != null)
        {
            if (index != 0)
            {
                return null;
            }
            return cachedShape;
        }
        if (cachedList != null && index >= 0 && index < cachedList.Count)
        {
            return (Shape)cachedList[index];
        }
        return null;
    }
}
