/*
 * Rewrites an XML stream into a normalised form, re-emitting it through TaggedWriter as UTF-8 with
 * no byte-order mark. The node kinds re-emitted are elements, text, CDATA, entity references,
 * processing instructions and whitespace. Namespace declarations are tracked down the tree, so no
 * child repeats one already in scope. Attributes are written sorted, with declarations before
 * plain attributes. The lastNodeType field carries state from node to node and decides when a
 * fixed table string goes before elements, whitespace, CDATA and processing instructions. A name
 * set via SetRootName is added to the declarations of top-level elements.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

internal sealed class XmlCanonicalWriter : ItemField {
    private string rootName;
    /// <summary>
    /// Holds the type of the last node that produced output. Only the constructor sets it to
    /// Document; Transform does not reset it.
    /// </summary>
    private XmlNodeType lastNodeType = XmlNodeType.Document;

    public XmlCanonicalWriter() {
    }

    protected override void OnPrologue(BibliographyReader reader) { }

    internal override MemoryStream Transform(Stream input) {
        MemoryStream outputStream = new MemoryStream();
        // An empty input returns an empty stream without creating a reader or writer.
        if (input.Length == 0L)
            return outputStream;
        // UTF8Encoding(false) keeps a byte-order mark out of the output.
        TaggedWriter writer = new TaggedWriter((Stream)outputStream, new UTF8Encoding(false), false);
        BibliographyReader reader = new BibliographyReader(input, false);
        string localName = reader.aavj();
        // Top-level nodes are walked with no inherited namespaces, which is how WriteAttributes
        // recognises a top-level element.
        while (reader.aaux(localName, TraversalFlag.aavz))
            this.WriteNode(reader, writer, null);
        // brdu is called once after all nodes are written, before the stream is returned.
        writer.brdu();
        return outputStream;
    }

    internal override void WriteDeclaration(TaggedWriter writer) {
        writer.brdo(StringTable.cgza(1247208490));
        writer.brdp(StringTable.cgza(1247319386), StringTable.cgza(1247319370));
        writer.brdp(StringTable.cgza(1247208490));
    }

    internal void SetRootName(string name) => this.rootName = name;

    private bool WriteNode(BibliographyReader reader, TaggedWriter writer, List<auy> inherited) {
        // Node types without a case write nothing but still count as written, so they update
        // lastNodeType.
        bool written = true;
        XmlNodeType nodeType = reader.aavw();
        switch (nodeType) {
            case XmlNodeType.Element:
                this.WriteElement(reader, writer, inherited);
                break;
            case XmlNodeType.Text:
                written = XmlCanonicalWriter.WriteText(reader, writer);
                break;
            case XmlNodeType.CDATA:
                written = this.WriteCData(reader, writer);
                break;
            case XmlNodeType.EntityReference:
                written = this.WriteEntityReference(reader, writer, inherited);
                break;
            case XmlNodeType.ProcessingInstruction:
                this.WriteProcessingInstruction(reader, writer);
                break;
            case XmlNodeType.Whitespace:
            case XmlNodeType.SignificantWhitespace:
                written = this.WriteWhitespace(reader, writer);
                break;
        }
        // A node that produced no output leaves lastNodeType unchanged, so the next separator
        // decision looks past it.
        if (written)
            this.lastNodeType = nodeType;
        return written;
    }

    private void WriteElement(BibliographyReader reader, TaggedWriter writer, List<auy> inherited) {
        // An element directly after a processing instruction is preceded by the table string.
        if (this.lastNodeType == XmlNodeType.ProcessingInstruction)
            writer.brdr(StringTable.cgza(1247032465));
        string name = reader.aavk();
        writer.brdo(name);
        string localName = reader.aavj();
        List<auy> namespaces = this.WriteAttributes(reader, writer, inherited);
        // Children see this element's own declarations followed by all inherited ones; the
        // inherited list itself is never modified.
        if (inherited != null)
            namespaces.AddRange(inherited);
        while (reader.aaux(localName, TraversalFlag.aavz))
            this.WriteNode(reader, writer, namespaces);
        writer.brdq(name);
    }

    private List<auy> WriteAttributes(BibliographyReader reader, TaggedWriter writer, List<auy> inherited) {
        List<auy> namespaces = new List<auy>();
        List<auy> attributes = new List<auy>();
        auy emptyNamespace = null;
        // aaux(false) steps through the element's attributes. Declarations with a non-empty afus()
        // are collected, while one with an empty afus() is held aside, and the last such
        // declaration wins.
        while (reader.aaux(false)) {
            auy attribute = new auy(reader);
            if (attribute.afuu()) {
                if (!string.IsNullOrEmpty(attribute.afus()))
                    namespaces.Add(attribute);
                else
                    emptyNamespace = attribute;
            } else
                attributes.Add(attribute);
        }
        // The root entry is added only at top level, and only when afur finds no collected
        // declaration matching it.
        if (this.rootName != null && inherited == null) {
            auy rootAttribute = new auy(StringTable.cgza(1247149411), this.rootName);
            if (!rootAttribute.afur((IEnumerable<auy>)namespaces))
                namespaces.Add(rootAttribute);
        }
        // Declarations already in scope from ancestors are dropped, so each is written only once
        // per branch.
        XmlCanonicalWriter.RemoveInherited(namespaces, inherited);
        // The held-aside empty declaration is written only when nothing else remains after
        // removal.
        if (emptyNamespace != null && namespaces.Count == 0)
            namespaces.Add(emptyNamespace);
        osq comparer = new osq();
        // Declarations and plain attributes are sorted separately with the same comparer and
        // written in that order.
        namespaces.Sort((IComparer<auy>)comparer);
        XmlCanonicalWriter.WriteAttributeList(namespaces, writer);
        attributes.Sort((IComparer<auy>)comparer);
        XmlCanonicalWriter.WriteAttributeList(attributes, writer);
        // WriteElement extends this list, after removal, with the inherited scope before passing
        // it to the children.
        return namespaces;
    }

    /// <summary>
    /// Returns false when the normalised text is empty, so lastNodeType keeps its previous value.
    /// </summary>
    private static bool WriteText(BibliographyReader reader, TaggedWriter writer) => XmlCanonicalWriter.WriteNormalizedText(writer, reader.aavm());

    private bool WriteWhitespace(BibliographyReader reader, TaggedWriter writer) {
        // Whitespace at depth 0, outside the root element, is dropped.
        if (reader.aavu().Depth == 0)
            return false;
        if (this.lastNodeType == XmlNodeType.ProcessingInstruction)
            writer.brdr(StringTable.cgza(1247032465));
        return XmlCanonicalWriter.WriteNormalizedText(writer, reader.aavm());
    }

    private void WriteProcessingInstruction(BibliographyReader reader, TaggedWriter writer) {
        // Every processing instruction gets the table string first, except one that comes before
        // any other output.
        if (this.lastNodeType != XmlNodeType.Document)
            writer.brdr(StringTable.cgza(1247032465));
        string s = XmlCanonicalWriter.EscapeText(reader.aavm());
        // With escaped data, the instruction is written from its target and data. Without data,
        // the target alone is formatted into a fixed template.
        if (TextUtilities.HasContent(s))
            writer.brdk(reader.aavj(), s);
        else
            writer.brdr(string.Format(StringTable.cgza(1247319324), reader.aavj()));
    }

    private bool WriteCData(BibliographyReader reader, TaggedWriter writer) {
        // CDATA content is escaped and then written through brdr. Empty content writes nothing and
        // returns false.
        string s = XmlCanonicalWriter.EscapeText(reader.aavm());
        if (s.Length <= 0)
            return false;
        if (this.lastNodeType == XmlNodeType.ProcessingInstruction)
            writer.brdr(StringTable.cgza(1247032465));
        writer.brdr(s);
        return true;
    }

    private bool WriteEntityReference(BibliographyReader reader, TaggedWriter writer, List<auy> inherited) {
        string s = reader.aavm();
        // A non-null aavm value is written directly. Otherwise the reference's children are
        // written, and the method returns true only if at least one of them produced output.
        if (s != null) {
            writer.brdr(s);
            return true;
        }
        string localName = reader.aavj();
        bool flag = false;
        while (reader.aaux(localName, TraversalFlag.aavz)) {
            if (this.WriteNode(reader, writer, inherited))
                flag = true;
        }
        return flag;
    }

    private static bool WriteNormalizedText(TaggedWriter writer, string text) {
        // The same table string used after processing instructions replaces one fixed substring,
        // before brdu processes the text. The result reports whether anything remained.
        string str = writer.brdu(text.Replace(StringTable.cgza(1247103840), StringTable.cgza(1247032465)));
        writer.brdt(str);
        return str.Length > 0;
    }

    private static string EscapeText(string text) {
        StringBuilder stringBuilder = new StringBuilder();
        for (int index = 0; index < text.Length; ++index) {
            char ch = text[index];
            switch (ch) {
                // The three markup characters are replaced by table strings; every other character
                // is copied unchanged.
                case '<':
                    stringBuilder.Append(StringTable.cgza(1247086472));
                    continue;
                case '>':
                    stringBuilder.Append(StringTable.cgza(1247086469));
                    continue;
                case '&':
                    stringBuilder.Append(StringTable.cgza(1247086492));
                    continue;
                case '\r':
                    // A carriage return directly followed by a line feed is dropped, so "a\r\nb"
                    // becomes "a\nb", while a lone "\r" is kept.
                    if (index + 1 != text.Length && text[index + 1] == '\n')
                        continue;
                    stringBuilder.Append(ch);
                    continue;
                default:
                    stringBuilder.Append(ch);
                    continue;
            }
        }
        return stringBuilder.ToString();
    }

    private static void RemoveInherited(List<auy> namespaces, List<auy> inherited) {
        if (inherited == null)
            return;
        // Stops as soon as no declarations are left to remove.
        foreach (auy ay in inherited) {
            XmlCanonicalWriter.RemoveMatching(ay, namespaces);
            if (namespaces.Count == 0)
                break;
        }
    }

    private static void RemoveMatching(auy item, List<auy> list) {
        // Walks backwards so that RemoveAt never shifts entries still waiting to be checked.
        for (int index = list.Count - 1; index >= 0; --index) {
            if (list[index].afur(item))
                list.RemoveAt(index);
        }
    }

    private static void WriteAttributeList(List<auy> attributes, TaggedWriter writer) {
        // Each entry is written as the pair afur() and afus().
        foreach (auy ay in attributes)
            writer.brdp(ay.afur(), ay.afus());
    }
}
