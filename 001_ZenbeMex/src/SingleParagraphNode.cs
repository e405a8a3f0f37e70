/*
 * A composite node fixed to one paragraph holding a single run of the given text; further appends
 * throw, and subclasses receive the text back through SetText.
 */
using ZenbeMex;
using System;

internal abstract class SingleParagraphNode : UnsupportedCompositeNode
{
    protected SingleParagraphNode(Document document, string data) : base(document)
    {
        AddHeader(document, data);
    }

    private void AddHeader(Document document, string data)
    {
        Paragraph paragraph = new Paragraph(document);
        paragraph.AppendChild(new Run(document, data));
        base.AppendChild(paragraph);
    }

    internal override bool Matches(Node node)
    {
        return node.NodeType == NodeType.Paragraph;
    }

    internal override void VisitChildren()
    {
        string text = GetText();
        // Drops the last character of GetText(); empty text makes Substring throw
        // ArgumentOutOfRangeException.
        text = text.Substring(0, text.Length - 1);
        SetText(text);
    }

    internal override void AppendChildNode(Node node)
    {
        throw new NotSupportedException();
    }

    internal override Node RemoveNode
    {
        get { return null; }
    }

    protected abstract void SetText(string text);
}
