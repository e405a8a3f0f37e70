/*
 * Copies an XML stream into a new memory stream as well-formed XML. Convert reads nodes up to the
 * root's end element and hands each to ProcessNode, which dispatches by node type. Each element
 * recurses with the attributes it and its ancestors carry, so child attributes that match an
 * inherited one are dropped. m_prevNodeType remembers the last node that produced output and
 * decides where a separator string is written. SetRootName must be called before Convert for the
 * root name attribute to appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Copies XML from a stream into well-formed output.
/// </summary>
internal sealed class XmlPassthroughFilter : StreamConverter
{
    public XmlPassthroughFilter()
    {
    }

    /// <summary>
    /// Does nothing for this converter.
    /// </summary>
    /// <param name="context">The serialization context.</param>
    protected override void Load(XmlReaderWrapper context)
    {
    }

    /// <summary>
    /// Reads XML from an input stream and writes it out as well-formed XML.
    /// </summary>
    internal override MemoryStream Convert(Stream input)
    {
        // An empty input yields an empty stream; reading Length requires a stream that can report
        // its length.
        MemoryStream xmlData = new MemoryStream();

        if (input.Length == 0)
            return xmlData;

        // UTF8Encoding(false) writes no byte order mark.
        IndentedXmlWriter xhWrapper = new IndentedXmlWriter(xmlData,
            new UTF8Encoding(false), false);

        XmlReaderWrapper myReader = new XmlReaderWrapper(input, false);
        string localName = myReader.GetLocalName();
        // Reading stops at the end element named like the first element's local name, so content
        // after it is not copied.
        while (myReader.ReadUntilElement(localName, MatchMode.EndElement))
        {
            // A null holder marks top-level elements; CollectAttributes adds the root name
            // attribute only for these.
            this.ProcessNode(myReader, xhWrapper, null);
        }

        // Flushes pending output into xmlData before it is returned.
        xhWrapper.FlushWriter();
        return xmlData;
    }

    /// <summary>
    /// Writes a document header.
    /// </summary>
    internal override void Write(IndentedXmlWriter writer)
    {
        // Writes a single element with one fixed attribute, independent of any input.
        writer.WriteStartElement(StringTable2.Lookup(-2076720099));
        writer.WriteAttribute(StringTable2.Lookup(-2076590462), StringTable2.Lookup(-2076590414));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076720099));
    }

    /// <summary>
    /// Sets the root element name.
    /// </summary>
    /// <param name="n"></param>
    internal void SetRootName(string n)
    {
        // Stored until the next CollectAttributes call on a top-level element; null disables the
        // extra attribute.
        this.elementName = n;
    }

    /// <summary>
    /// Processes next XML node, returns true so to keep on reading.
    /// </summary>
    private bool ProcessNode(XmlReaderWrapper myReader, IndentedXmlWriter writer, List<XmlAttributeNode> textAttrHolder)
    {
        // Node types without a case, such as comments, write nothing but still count as handled
        // and update m_prevNodeType.
        bool goThrough = true;
        XmlNodeType curNodeType = myReader.GetNodeType();
        switch (curNodeType)
        {
            case XmlNodeType.Element:
                this.ProcessElement(myReader, writer, textAttrHolder);
                break;

            case XmlNodeType.Text:
                goThrough = ProcessText(myReader, writer);
                break;

            case XmlNodeType.ProcessingInstruction:
                this.ProcessProcessingInstruction(myReader, writer);
                break;

            case XmlNodeType.CDATA:
                goThrough = this.ProcessCData(myReader, writer);
                break;

            case XmlNodeType.EntityReference:
                goThrough = this.ProcessEntityReference(myReader, writer, textAttrHolder);
                break;

            case XmlNodeType.Whitespace:
            case XmlNodeType.SignificantWhitespace:
                goThrough = this.ProcessWhitespace(myReader, writer);
                break;
        }

        // A handler that wrote nothing leaves the previous type in place; for example, an empty
        // CDATA after a processing instruction keeps the next element's separator.
        if (goThrough)
            m_prevNodeType = curNodeType;
        return goThrough;
    }

    /// <summary>
    /// Processes XmlNodeType.Element.
    /// </summary>
    private void ProcessElement(XmlReaderWrapper myReader, IndentedXmlWriter writer, List<XmlAttributeNode> textAttrHolder)
    {
        // Separates this element from a preceding processing instruction.
        if (m_prevNodeType == XmlNodeType.ProcessingInstruction)
            writer.WriteRaw(StringTable2.Lookup(-2076895631));
        string name = myReader.GetName();
        writer.WriteStartElement(name);
        string localName = myReader.GetLocalName();
        List<XmlAttributeNode> attributes = this.CollectAttributes(myReader, writer, textAttrHolder);
        // Children receive this element's kept attributes plus everything inherited, so a
        // descendant drops any attribute matching one of these.
        if (textAttrHolder != null)
        {
            attributes.AddRange(textAttrHolder);
        }
        // Recurses until this element's own end element; ReadUntilElement is assumed to return
        // false there.
        while (myReader.ReadUntilElement(localName, MatchMode.EndElement))
        {
            this.ProcessNode(myReader, writer, attributes);
        }
        writer.WriteEndElementNamed(name);
    }

    /// <summary>
    /// Collects attributes while reading, wrap results in List.
    /// </summary>
    private List<XmlAttributeNode> CollectAttributes(XmlReaderWrapper myReader, IndentedXmlWriter writer, List<XmlAttributeNode> textAttrHolder)
    {
        List<XmlAttributeNode> holder = new List<XmlAttributeNode>();
        List<XmlAttributeNode> holderCustomAttributes = new List<XmlAttributeNode>();
        XmlAttributeNode txtAttr = null;
        while (myReader.HasMoreAttributes(false))
        {
            XmlAttributeNode attribute = new XmlAttributeNode(myReader);
            // Supported attributes with values are kept. Of the supported ones with an empty
            // value, only the last is remembered, and it is used only as a fallback. Unsupported
            // attributes are always written, but never inherited.
            if (attribute.IsSupported())
            {
                if (!string.IsNullOrEmpty(attribute.GetValue()))
                    holder.Add(attribute);
                else
                    txtAttr = attribute;
            }
            else
            {
                holderCustomAttributes.Add(attribute);
            }
        }

        XmlAttributeNode elemAttr;

        // The root name attribute is added only at top level and only if an equal one is not
        // already present.
        if (this.elementName != null && textAttrHolder == null)
        {
            elemAttr = new XmlAttributeNode(StringTable2.Lookup(-2076910360), this.elementName);

            if (!elemAttr.IsContainedIn(holder))
                holder.Add(elemAttr);
        }

        // Must run after the root name attribute is added, so that an inherited match can remove
        // it too.
        FilterAttributes(holder, textAttrHolder);

        // The empty-valued attribute survives only when filtering left nothing else to write.
        if (txtAttr != null && holder.Count == 0)
            holder.Add(txtAttr);

        AttributeComparer comparer = new AttributeComparer();
        // Supported attributes are written first in comparer order, then unsupported ones in the
        // same order.
        holder.Sort(comparer);

        WriteAttributes(holder, writer);

        holderCustomAttributes.Sort(comparer);
        WriteAttributes(holderCustomAttributes, writer);

        // Only supported attributes are returned, so unsupported ones are not passed down to
        // children.
        return holder;
    }

    /// <summary>
    /// Processes XmlNodeType.Text
    /// </summary>
    private static bool ProcessText(XmlReaderWrapper myReader, IndentedXmlWriter writer)
    {
        return WriteText(writer, myReader.GetValue());
    }

    /// <summary>
    /// Processes whitespace nodes below the root.
    /// </summary>
    private bool ProcessWhitespace(XmlReaderWrapper myReader, IndentedXmlWriter writer)
    {
        // Whitespace directly at depth 0 is dropped, and returning false keeps m_prevNodeType
        // unchanged.
        if (myReader.GetReader().Depth == 0)
            return false;

        if (m_prevNodeType == XmlNodeType.ProcessingInstruction)
            writer.WriteRaw(StringTable2.Lookup(-2076895631));

        return WriteText(writer, myReader.GetValue());
    }

    /// <summary>
    /// Processes XmlNodeType.ProcessingInstruction
    /// </summary>
    private void ProcessProcessingInstruction(XmlReaderWrapper myReader, IndentedXmlWriter writer)
    {
        // The separator is skipped only when nothing has produced output yet, since m_prevNodeType
        // starts as Document.
        if (m_prevNodeType != XmlNodeType.Document)
            writer.WriteRaw(StringTable2.Lookup(-2076895631));

        string resolvedEntity = EscapeMarkup(myReader.GetValue());
        // When the escaped value fails StringHelper.IsValid, the fallback writes a formatted
        // string built only from the local name, and the value is dropped.
        if (StringHelper.IsValid(resolvedEntity))
        {
            writer.WriteProcessingInstruction(myReader.GetLocalName(), resolvedEntity);
            return;
        }

        writer.WriteRaw(string.Format(StringTable2.Lookup(-2076590396), myReader.GetLocalName()));
    }

    /// <summary>
    /// Processes XmlNodeType.CDATA
    /// </summary>
    private bool ProcessCData(XmlReaderWrapper myReader, IndentedXmlWriter writer)
    {
        // CDATA content is escaped and written as raw text, not as a CDATA section; empty content
        // writes nothing and reports false.
        string resolvedEntity = EscapeMarkup(myReader.GetValue());
        if (resolvedEntity.Length > 0)
        {
            if (m_prevNodeType == XmlNodeType.ProcessingInstruction)
                writer.WriteRaw(StringTable2.Lookup(-2076895631));
            writer.WriteRaw(resolvedEntity);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Processes XmlNodeType.EntityReference
    /// </summary>
    private bool ProcessEntityReference(XmlReaderWrapper myReader, IndentedXmlWriter writer, List<XmlAttributeNode> textAttrHolder)
    {
        string resolvedEntity = myReader.GetValue();
        // A resolved value is written raw without escaping; otherwise the child nodes up to the
        // matching end element are processed with the same inherited attributes.
        if (resolvedEntity != null)
        {
            writer.WriteRaw(resolvedEntity);
            return true;
        }

        string localName = myReader.GetLocalName();
        bool childProcessed = false;
        while (myReader.ReadUntilElement(localName, MatchMode.EndElement))
        {
            if (this.ProcessNode(myReader, writer, textAttrHolder))
                childProcessed = true;
        }
        // The result is false when no child wrote anything, and true as soon as one child did.
        return childProcessed;
    }

    private static bool WriteText(IndentedXmlWriter writer, string text)
    {
        // One table string is replaced by the separator string before escaping; the return value
        // reports whether anything was written.
        string escaped = writer.EscapeText(text.Replace(StringTable2.Lookup(-2076937034), StringTable2.Lookup(-2076895631)));
        writer.WriteEscapedString(escaped);
        return escaped.Length > 0;
    }

    /// <summary>
    /// Replaces the three markup characters with table strings and drops a CR that directly
    /// precedes an LF. For example, "a\r\nb" becomes "a\nb", while a lone CR is kept.
    /// </summary>
    private static string EscapeMarkup(string text)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            switch (c)
            {
                case '&':
                    builder.Append(StringTable2.Lookup(-2076957768));
                    continue;
                case '<':
                    builder.Append(StringTable2.Lookup(-2076957772));
                    continue;
                case '>':
                    builder.Append(StringTable2.Lookup(-2076957791));
                    continue;
                case '\r':
                    if (i + 1 != text.Length && text[i + 1] == '\n')
                        continue;
                    builder.Append(c);
                    continue;
            }
            builder.Append(c);
        }
        return builder.ToString();
    }

    private static void FilterAttributes(List<XmlAttributeNode> holder, List<XmlAttributeNode> additionalTextAttr)
    {
        // Without inherited attributes nothing is removed.
        if (additionalTextAttr == null)
            return;

        foreach (XmlAttributeNode newAttr in additionalTextAttr)
        {
            RemoveMatchingAttributes(newAttr, holder);
            // Stops early once nothing is left to remove.
            if (holder.Count == 0)
                break;
        }
    }

    private static void RemoveMatchingAttributes(XmlAttributeNode attribute, List<XmlAttributeNode> holder)
    {
        // Iterating backwards keeps RemoveAt from shifting unvisited entries, so adjacent matches
        // are all removed.
        for (int i = holder.Count - 1; i >= 0; i--)
        {
            XmlAttributeNode existingAttr = holder[i];
            if (existingAttr.Matches(attribute))
            {
                holder.RemoveAt(i);
            }
        }
    }

    private static void WriteAttributes(List<XmlAttributeNode> holder, IndentedXmlWriter writer)
    {
        foreach (XmlAttributeNode eachAttr in holder)
        {
            writer.WriteAttribute(eachAttr.GetName(), eachAttr.GetValue());
        }
    }

    /// <summary>
    /// Starts as Document so that a leading processing instruction gets no separator.
    /// </summary>
    private XmlNodeType m_prevNodeType = XmlNodeType.Document;
    /// <summary>
    /// Null until SetRootName is called.
    /// </summary>
    private string elementName;
}
