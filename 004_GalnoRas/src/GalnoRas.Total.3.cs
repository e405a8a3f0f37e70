/*
 * Holds several separate internal types. One is a certificate request that parses from a sequence
 * of encodable elements and encodes back to a DER sequence. Another finds the minimum or maximum
 * of a selected field over an enumerable source. A conversion job saves PDF-backed documents as
 * EPUB, whole or one page at a time. There is also an ellipse value with value equality, a binary
 * serializer for indexed document records that writes a count before the records, and a container
 * that looks up child resource items by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ASTask=PribeVik;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Search.Common;

internal sealed class NullLiteral : HierarchyNode2, INameProvider2
{
    /// <summary>
    /// Returns the same fixed literal text for every instance.
    /// </summary>
    public string Name()
    {
        return "NULL";
    }
}

internal sealed class CertificateRequest : AsnEncodable
{
    private readonly QueryExpression requestInfo;
    private readonly UnionValue attributes;
    private readonly EncodableSequence extensions;

    /// <summary>
    /// Element 0 is taken as the request info. Each later element that is a tagged object or a
    /// UnionValue becomes the attributes, and any other element becomes the extensions, so when
    /// several match, the last one wins. A sequence with only one element leaves both optional
    /// parts null.
    /// </summary>
    private CertificateRequest(EncodableSequence sequence)
    {
        requestInfo = QueryExpression.FromObject(sequence[0]);
        for (int i = 1; i < sequence.GetCount(); i++)
        {
            object item = sequence[i];
            if (item is Asn1TaggedObject || item is UnionValue)
            {
                attributes = UnionValue.FromObject(item);
            }
            else
            {
                extensions = EncodableSequence.FromObject(item);
            }
        }
    }

    /// <summary>
    /// A null certReq throws ArgumentNullException. Null extensions leave the extensions part
    /// absent rather than creating an empty sequence.
    /// </summary>
    public CertificateRequest(QueryExpression certReq, UnionValue attributes, NodePair[] extensions)
    {
        if (certReq == null)
        {
            throw new ArgumentNullException("certReq");
        }
        requestInfo = certReq;
        this.attributes = attributes;
        if (extensions != null)
        {
            this.extensions = new DerSequence(extensions);
        }
    }

    /// <summary>
    /// Returns an existing instance unchanged, parses any other non-null object as a sequence, and
    /// maps null to null.
    /// </summary>
    public static CertificateRequest FromObject(object obj)
    {
        if (obj is CertificateRequest)
        {
            return (CertificateRequest)obj;
        }
        if (obj != null)
        {
            return new CertificateRequest(EncodableSequence.FromObject(obj));
        }
        return null;
    }

    public QueryExpression RequestInfo()
    {
        return requestInfo;
    }

    public UnionValue Attributes()
    {
        return attributes;
    }

    /// <summary>
    /// Converts each stored element on every call, so each call returns a new array. Null means
    /// that no extensions were given or parsed.
    /// </summary>
    public NodePair[] GetExtensions()
    {
        if (extensions == null)
        {
            return null;
        }
        NodePair[] result = new NodePair[extensions.GetCount()];
        for (int i = 0; i != result.Length; i++)
        {
            result[i] = NodePair.FromObject(extensions[i]);
        }
        return result;
    }

    /// <summary>
    /// Request info goes first so that the private parsing constructor finds it at index 0.
    /// Attributes and then extensions follow, each passed through AddRangeNonNull.
    /// </summary>
    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { requestInfo });
        items.AddRangeNonNull(new AsnEncodable[] { attributes });
        items.AddRangeNonNull(new AsnEncodable[] { extensions });
        return new DerSequence(items);
    }
}

internal sealed class MinMaxAggregate : IObjectHolder, ExpressionTarget
{
    private readonly ResolvableNode source;
    private readonly ResultBundle accessor;
    /// <summary>
    /// Set to -1 to select the minimum and 1 to select the maximum; it is compared with Math.Sign
    /// of each CompareTo result.
    /// </summary>
    private readonly int sign;

    private MinMaxAggregate(ResolvableNode source, ResultBundle accessor, int sign)
    {
        this.source = source;
        this.accessor = accessor;
        this.sign = sign;
    }

    internal static IObjectHolder Min(ResolvableNode source, ResolvableNode selector)
    {
        return Create(source, selector, true);
    }

    internal static IObjectHolder Max(ResolvableNode source, ResolvableNode selector)
    {
        return Create(source, selector, false);
    }

    /// <summary>
    /// Returns null when the selector gives no comparable field accessor, so Min and Max return
    /// null as well.
    /// </summary>
    private static IObjectHolder Create(ResolvableNode source, ResolvableNode selector, bool min)
    {
        ResultBundle accessor = FieldAccessors.GetComparableField(selector);
        if (accessor == null)
        {
            return null;
        }
        int sign = min ? -1 : 1;
        return new MinMaxAggregate(source, accessor, sign);
    }

    /// <summary>
    /// For each item, the accessor's first step is set to that item and its source is evaluated,
    /// and null values are skipped. A value replaces the current result when the sign of its
    /// CompareTo matches sign. Example for Max over 3, 7, 5: 3 is taken first, 7 compares as +1 and
    /// replaces it, and 5 compares as -1 and is not taken, giving 7. Ties compare as 0, so the
    /// first of several equal values is kept.
    /// </summary>
    object IObjectHolder.Object()
    {
        object result = null;
        foreach (object item in (IEnumerable)source.Object())
        {
            accessor.Steps()[0].SetValue(item);
            object value = accessor.Source().Object();
            if (value == null)
            {
                continue;
            }
            if (result == null || Math.Sign(((IComparable)value).CompareTo(result)) == sign)
            {
                result = value;
            }
        }
        // Clears the first step once the loop ends, so after evaluation the accessor holds no
        // item.
        accessor.Steps()[0].ClearValue();
        // No non-null value was found, either because the sequence was empty or because every
        // value was null. This is an error only when the result type is not nullable; otherwise
        // null is returned.
        if (result == null && !accessor.Source().IsNullable())
        {
            throw new InvalidOperationException(string.Format("Can not determine a minimum or maximum value for an empty sequence of type '{0}'.", accessor.Source().GetResultType()));
        }
        return result;
    }

    Type ExpressionTarget.GetResultType()
    {
        return accessor.Source().GetResultType();
    }

    object ExpressionTarget.GetConstantValue()
    {
        return accessor.Source().GetConstantValue();
    }

    object ExpressionTarget.GetDefaultValue()
    {
        return accessor.Source().GetDefaultValue();
    }

    bool ExpressionTarget.IsValid()
    {
        return false;
    }
}

internal sealed class EpubSaver : ConversionJob
{
    /// <summary>
    /// Each listed source type is paired through PairFileTypes with EPUB as the only target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(
        new FileType[]
        {
            PdfFileType.Pdf,
            PageDescriptionLanguageFileType.Pcl,
            PageDescriptionLanguageFileType.Ps,
            PageDescriptionLanguageFileType.Cgm,
            PageDescriptionLanguageFileType.Xps,
            PageDescriptionLanguageFileType.Oxps,
            PageDescriptionLanguageFileType.Tex,
            EBookFileType.Epub
        },
        new FileType[] { EBookFileType.Epub });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        // The cast throws InvalidCastException unless the document is a PdfPageStamper. The whole
        // underlying document is then saved with PdfFlow content recognition.
        PdfPageStamper pdf = (PdfPageStamper)document;
        DraneZo.EpubSaveOptions options = new DraneZo.EpubSaveOptions();
        options.ContentRecognitionMode = DraneZo.EpubSaveOptions.RecognitionMode.PdfFlow;
        pdf.GetDocument().Save(output, options);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int page, CancellationToken cancellationToken = default)
    {
        PdfPageStamper pdf = (PdfPageStamper)document;
        DraneZo.EpubSaveOptions options = new DraneZo.EpubSaveOptions();
        options.ContentRecognitionMode = DraneZo.EpubSaveOptions.RecognitionMode.PdfFlow;
        // The page is copied into a new document, which is disposed after saving, so the source
        // document's pages are left as they were. DraneZo page indexes start at 1.
        using (DraneZo.Document pageDocument = LoaderFactory2.CreatePdfDocument())
        {
            pageDocument.Pages.Add(pdf.GetDocument().Pages[page]);
            pageDocument.Save(output, options);
        }
    }
}

internal sealed class Ellipse2 : IEquatableKey, IEquatableText, IEquatable<IEquatableText>, IEquatable<Ellipse2>
{
    private Radius? size;
    private BackgroundPosition2? anchor;

    private Ellipse2(Radius? size, BackgroundPosition2? anchor)
    {
        this.size = size;
        this.anchor = anchor;
    }

    public Radius? Size()
    {
        return size;
    }

    public void Size(Radius? value)
    {
        size = value;
    }

    public BackgroundPosition2? Anchor()
    {
        return anchor;
    }

    public void Anchor(BackgroundPosition2? value)
    {
        anchor = value;
    }

    /// <summary>
    /// True only when neither size nor anchor is set; if either one is present, the result is
    /// false.
    /// </summary>
    public bool HashKey()
    {
        if (size.HasValue)
        {
            return false;
        }
        return !anchor.HasValue;
    }

    /// <summary>
    /// Writes the size text, then " at " and the anchor, and an absent part adds nothing. Example:
    /// with both parts absent the result is "ellipse()".
    /// </summary>
    public override string ToString()
    {
        string sizeText = size.HasValue ? size.Value.ToString() : string.Empty;
        string anchorText = anchor.HasValue ? string.Format(" at {0}", anchor.Value.ToString()) : string.Empty;
        return string.Format("ellipse({0}{1})", sizeText, anchorText);
    }

    /// <summary>
    /// The same reference, including both being null, counts as equal, and exactly one null counts
    /// as unequal. Otherwise both nullable members must match, and two absent values count as
    /// equal.
    /// </summary>
    private static bool AreEqual(Ellipse2 left, Ellipse2 right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }
        if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            return false;
        }
        return left.size == right.size && left.anchor == right.anchor;
    }

    public bool Equals(Ellipse2 other)
    {
        return AreEqual(this, other);
    }

    public bool Equals(IEquatableText other)
    {
        return AreEqual(this, other as Ellipse2);
    }

    public bool KeyEquals(IEquatableKey other)
    {
        return AreEqual(this, other as Ellipse2);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj as Ellipse2);
    }

    public override int GetHashCode()
    {
        // An absent value hashes to 0 through Nullable.GetHashCode, so an ellipse with neither
        // part set hashes to 0. Equal ellipses hash alike because the hash uses the same two
        // members that equality compares.
        return (size.GetHashCode() * 397) ^ anchor.GetHashCode();
    }

    public static bool operator ==(Ellipse2 left, Ellipse2 right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(Ellipse2 left, Ellipse2 right)
    {
        return !AreEqual(left, right);
    }

    public static Ellipse2 Create(Radius? size, BackgroundPosition2? anchor)
    {
        return new Ellipse2(size, anchor);
    }
}

internal static class DocumentSourceSerializer
{
    public static void Write(BinaryStreamCodec writer, IndexedDocument document)
    {
        // Path, modification time and flag are written in this order, and Read must consume them
        // in the same order.
        writer.WriteUtf16String(document.GetPath());
        writer.WriteDateTime(document.GetModificationTime());
        writer.WriteBoolean(document.GetFlag());
    }

    public static IndexedDocument Read(BinaryStreamCodec reader)
    {
        string path = reader.ReadUtf16String();
        DateTime modificationTime = reader.ReadDateTime();
        bool flag = reader.ReadBoolean();
        // The source kind is not stored, so every record read back is given
        // DocumentSourceKind.File.
        return new IndexedDocument(DocumentSourceKind.File, path, modificationTime, flag);
    }

    public static void WriteAll(BinaryStreamCodec writer, IndexedDocument[] documents)
    {
        // The Int32 count comes before the records so that ReadAll can size its array; an empty
        // array writes only a count of zero.
        writer.WriteInt32(documents.Length);
        for (int i = 0; i < documents.Length; i++)
        {
            Write(writer, documents[i]);
        }
    }

    public static IndexedDocument[] ReadAll(BinaryStreamCodec reader)
    {
        // The array length comes from the stored count, and a negative count makes the allocation
        // throw.
        IndexedDocument[] documents = new IndexedDocument[reader.ReadInt32()];
        for (int i = 0; i < documents.Length; i++)
        {
            documents[i] = Read(reader);
        }
        return documents;
    }
}

internal sealed partial class ChildContainer : ResourceItem
{
    /// <summary>
    /// Assigned once at construction and readonly, so Children always returns this same list.
    /// </summary>
    private readonly List<ResourceItem> children = new List<ResourceItem>();

    public override ElementDataType Kind()
    {
        return ElementDataType.MasterElement;
    }

    public List<ResourceItem> Children()
    {
        return children;
    }

    public ResourceItem FindChild(long id)
    {
        ChildIdFilter filter = new ChildIdFilter();
        filter.Id = id;
        // List.Find returns the first child, in list order, for which filter.Matches returns true,
        // or null if no child matches.
        return Children().Find(new Predicate<ResourceItem>(filter.Matches));
    }

    public override string Label()
    {
        // Example: a container with three children gives "Children[3]".
        return string.Format("Children[{0}]", Children() != null ? Children().Count : 0);
    }

    public override string ToString()
    {
        // The start offset is formatted in lowercase hexadecimal, and the child list is formatted
        // with its own ToString.
        return string.Format("{0} {1:x} {2}", Name(), StartOffset(), Children());
    }

    private sealed partial class ChildIdFilter
    {
        /// <summary>
        /// Holds the child id that Matches compares against; it is set before the filter is passed
        /// to Find.
        /// </summary>
        public long Id;
    }
}
