/*
 * Turns document content into node lists and result collections. Three fixed key sets, filled once
 * by the static constructor, back the IsInlineType, IsBlockType and IsSectionType lookups. Raw
 * data comes in through ToBytes or the Load methods, which parse with a DerSequenceReader and
 * rewrap parse failures as MailMergeException. The Add methods append wrapped nodes to a caller's
 * list, and the ToResult extensions turn a finished list into one of three Asn1Collection forms.
 */
using System.Collections.Generic;
using System.IO;

internal static class DocumentConversionHelpers
{
    /// <summary>
    /// Built once in the static constructor and never changed afterwards, so the Is*Type checks are
    /// plain set lookups.
    /// </summary>
    private static readonly HashSet<ResourceKey2> inlineTypes;
    private static readonly HashSet<ResourceKey2> blockTypes;
    private static readonly HashSet<ResourceKey2> sectionTypes;
    static DocumentConversionHelpers()
    {
        inlineTypes = new HashSet<ResourceKey2>();
        blockTypes = new HashSet<ResourceKey2>();
        sectionTypes = new HashSet<ResourceKey2>();
        inlineTypes.Add(ArrayKind.dcex);
        inlineTypes.Add(StyleKinds.bomg);
        inlineTypes.Add(StyleKinds.bomh);
        inlineTypes.Add(StyleKinds.bomi);
        inlineTypes.Add(StyleKinds.bomj);
        inlineTypes.Add(ArrayKind.dcey);
        inlineTypes.Add(StyleKinds.bomk);
        inlineTypes.Add(StyleKinds.boml);
        inlineTypes.Add(StyleKinds.bomm);
        inlineTypes.Add(StyleKinds.bomn);
        blockTypes.Add(StyleIdentifiers.bodc);
        blockTypes.Add(ListTypes.ewsr);
        blockTypes.Add(ListTypes.ewss);
        sectionTypes.Add(ArrayKind.dcez);
        sectionTypes.Add(StyleKinds.bomo);
        sectionTypes.Add(StyleKinds.bomp);
        sectionTypes.Add(StyleKinds.bomq);
        sectionTypes.Add(StyleKinds.bomr);
    }
    /// <summary>
    /// A null loader yields an empty array rather than an exception. EmbeddedData hands back its
    /// bytes directly. Any other loader is drained into a MemoryStream, and ToArray returns exactly
    /// the bytes written.
    /// </summary>
    internal static byte[] ToBytes(IStreamLoader loader)
    {
        if (loader == null)
        {
            return global::System.Array.Empty<byte>();
        }
        if (loader is EmbeddedData data)
        {
            return data.GetBytes();
        }
        using (MemoryStream memoryStream = new MemoryStream())
        {
            loader.ReadInto(memoryStream);
            return memoryStream.ToArray();
        }
    }
    internal static bool IsInlineType(ResourceKey2 key)
    {
        return inlineTypes.Contains(key);
    }
    internal static bool IsBlockType(ResourceKey2 key)
    {
        return blockTypes.Contains(key);
    }
    internal static bool IsSectionType(ResourceKey2 key)
    {
        return sectionTypes.Contains(key);
    }
    /// <summary>
    /// Always 2147483647, since both operands of Min are int.MaxValue; LoadFromStream passes it to
    /// the reader.
    /// </summary>
    internal static int GetMaxLength()
    {
        return (int)global::System.Math.Min(2147483647L, 2147483647L);
    }
    internal static ContentPart LoadFromBytes(byte[] data)
    {
        using (DerSequenceReader reader = new DerSequenceReader(data))
        {
            return ReadContent(reader);
        }
    }
    internal static ContentPart LoadFromStream(Stream stream)
    {
        using (DerSequenceReader reader = new DerSequenceReader(stream, GetMaxLength(), true))
        {
            return ReadContent(reader);
        }
    }
    /// <summary>
    /// Callers see only MailMergeException for the three caught types. IOException gets one
    /// message, while InvalidCastException and ArgumentException share a second. The original
    /// exception is kept as the inner exception, and other exception types pass through unchanged.
    /// </summary>
    private static ContentPart ReadContent(DerSequenceReader reader)
    {
        try
        {
            return ContentPart.aeif((object)reader.fbyx());
        }
        catch (global::System.IO.IOException ex)
        {
            throw new MailMergeException(StringTable2.Lookup(-2077970690), ex);
        }
        catch (global::System.InvalidCastException ex2)
        {
            throw new MailMergeException(StringTable2.Lookup(-2077992664), ex2);
        }
        catch (global::System.ArgumentException ex3)
        {
            throw new MailMergeException(StringTable2.Lookup(-2077992664), ex3);
        }
    }
    internal static byte[] ReadAllBytes(Stream stream)
    {
        return Guard.faxw(stream);
    }
    internal static byte[] ReadBytes(Stream stream, int length)
    {
        return Guard.CheckBuffer(stream, length);
    }
    /// <summary>
    /// Adds the applier's own dlsg result, then the dlsg result of each entry in dlst. It goes one
    /// level deep only and does not descend into those entries' own children.
    /// </summary>
    internal static void WriteRecursive(ItemSet2 target, FontApplier2 applier)
    {
        target.AddResolved(applier.dlsg());
        foreach (FontApplier2 item in applier.dlst())
        {
            target.AddResolved(item.dlsg());
        }
    }
    /// <summary>
    /// The point is built from the template's options and right key. The other two overloads reach
    /// a point by first calling epdw or dwfo and resolving through a ConvertPoint overload.
    /// </summary>
    internal static TwoPartValue ConvertPoint(CertificateTemplate template)
    {
        return new TwoPartValue(template.GetOptions(), template.GetRightKey());
    }
    internal static TwoPartValue ConvertPoint(IPositionHolder holder)
    {
        return ConvertPoint(holder.epdw());
    }
    internal static TwoPartValue ConvertPoint(ContentItem2 item)
    {
        return ConvertPoint(item.dwfo());
    }
    internal static ArchiveReader CreateReader(ContentItem2 item)
    {
        return new ArchiveReader(ConvertPoint(item));
    }
    internal static ArchiveReader CreateReader(byte[] data)
    {
        return new ArchiveReader(new Identifier2(data));
    }
    /// <summary>
    /// Reads walker entries until GetNext returns null. Each entry must be an IParagraphWalker, or
    /// the cast throws InvalidCastException and no sequence is returned.
    /// </summary>
    internal static Context2 BuildSequence(IRunWalker walker)
    {
        ItemList5 items = new ItemList5();
        IArchiveHolder holder;
        while ((holder = walker.GetNext()) != null)
        {
            IParagraphWalker paragraphWalker = (IParagraphWalker)holder;
            items.eivr((NodeBase2)paragraphWalker.zip());
        }
        return new Context2(items);
    }
    /// <summary>
    /// Fields are wrapped in a CurveFactory with code 2, and AddNodeValue uses code 1 for pairs, so
    /// the two kinds stay distinguishable in the list.
    /// </summary>
    internal static void AddField(List<NodeBase2> nodes, DocumentSecurity field)
    {
        nodes.Add(new CurveFactory(false, 2, (NodeBase2)field.dijs()));
    }
    /// <summary>
    /// A null enumerator adds nothing. Every Add*Elements overload follows this rule and enumerates
    /// with a null argument.
    /// </summary>
    internal static void AddElements(List<NodeBase2> nodes, IMatchEnumerator<DocumentSecurity> matches)
    {
        if (matches != null)
        {
            foreach (DocumentSecurity item in matches.EnumerateMatches(null))
            {
                AddField(nodes, item);
            }
        }
    }
    internal static void AddElement(List<NodeBase2> nodes, ContentItem2 item)
    {
        nodes.Add((NodeBase2)item.dwff());
    }
    internal static void AddElements(List<NodeBase2> nodes, IMatchEnumerator<ContentItem2> matches)
    {
        if (matches != null)
        {
            foreach (ContentItem2 item in matches.EnumerateMatches(null))
            {
                AddElement(nodes, item);
            }
        }
    }
    internal static void AddLink(List<NodeBase2> nodes, CertificateInfo info)
    {
        nodes.Add((NodeBase2)info.GetSourceInfo());
    }
    internal static void AddElements(List<NodeBase2> nodes, IMatchEnumerator<CertificateInfo> matches)
    {
        if (matches != null)
        {
            foreach (CertificateInfo item in matches.EnumerateMatches(null))
            {
                AddLink(nodes, item);
            }
        }
    }
    /// <summary>
    /// Validation runs before wrapping, so a pair rejected by ValidateNodeValue never reaches the
    /// list.
    /// </summary>
    internal static void AddNodeValue(List<NodeBase2> nodes, NodeValuePair pair)
    {
        ValidateNodeValue(pair);
        nodes.Add(new CurveFactory(false, 1, (NodeBase2)pair));
    }
    internal static void AddNodeValue(List<NodeBase2> nodes, ResourceKey2 key, NodeBase2 value)
    {
        AddNodeValue(nodes, new NodeValuePair(key, value));
    }
    internal static void AddElements(List<NodeBase2> nodes, IMatchEnumerator<NodeValuePair> matches)
    {
        if (matches != null)
        {
            foreach (NodeValuePair item in matches.EnumerateMatches(null))
            {
                AddNodeValue(nodes, item);
            }
        }
    }
    /// <summary>
    /// Both a null enumerator and a null key add nothing; otherwise each node is paired with the
    /// same key.
    /// </summary>
    internal static void AddNodeValues(List<NodeBase2> nodes, ResourceKey2 key, IMatchEnumerator<NodeBase2> matches)
    {
        if (matches != null && key != null)
        {
            foreach (NodeBase2 item in matches.EnumerateMatches(null))
            {
                AddNodeValue(nodes, key, item);
            }
        }
    }
    /// <summary>
    /// asList wins over asTable: (true, any) gives a list, (false, true) a table, and (false,
    /// false) a text result.
    /// </summary>
    internal static Asn1Collection ToResult(this IReadOnlyCollection<NodeBase2> nodes, bool asList, bool asTable)
    {
        if (!asList)
        {
            if (!asTable)
            {
                return nodes.ToTextResult();
            }
            return nodes.ToTableResult();
        }
        return nodes.ToListResult();
    }
    /// <summary>
    /// An empty collection gives null rather than an empty result.
    /// </summary>
    internal static Asn1Collection ToResultOrNull(this IReadOnlyCollection<NodeBase2> nodes, bool asList, bool asTable)
    {
        if (nodes.Count >= 1)
        {
            return nodes.ToResult(asList, asTable);
        }
        return null;
    }
    internal static Asn1Collection ToTextResult(this IReadOnlyCollection<NodeBase2> nodes)
    {
        return FugSequence.FromCollection(nodes);
    }
    internal static Asn1Collection ToListResult(this IReadOnlyCollection<NodeBase2> nodes)
    {
        return ValueWrapper3.cnbw(nodes);
    }
    internal static Asn1Collection ToTableResult(this IReadOnlyCollection<NodeBase2> nodes)
    {
        return ShapeList.Of(nodes);
    }
    /// <summary>
    /// Throws ArgumentException only when the pair's key matches ContentTitleStyle's aszc test and
    /// the value fails the ayjk(0) check; every other pair passes.
    /// </summary>
    internal static void ValidateNodeValue(NodeValuePair pair)
    {
        if (BuiltInStyles.ContentTitleStyle.aszc((AsnObject)pair.bwrg()) && !ContentInfo.ahur((object)pair.bwrh()).ahur().ayjk(0))
        {
            throw new global::System.ArgumentException(StringTable2.Lookup(-2077992617));
        }
    }
}
