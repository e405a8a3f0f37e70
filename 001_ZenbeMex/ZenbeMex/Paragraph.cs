// Paragraphs and runs of a ZenbeMex document: w:p and w:r elements of the .docx package.
namespace ZenbeMex
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using DocumentFormat.OpenXml;
    using ZenbeMex.Fields;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    public enum ParagraphAlignment
    {
        Left,
        Center,
        Right,
        Justify,
        ArabicHighKashida,
        ArabicLowKashida,
        ArabicMediumKashida,
        Distributed,
        MathElementCenterAsGroup,
        ThaiDistributed
    }

    public class Paragraph : CompositeNode
    {
        private readonly ParagraphFormat _format;

        /// <summary>
        /// A new, empty paragraph; it is in the document once appended or inserted.
        /// </summary>
        public Paragraph(Document doc)
            : this(doc, new W.Paragraph())
        {
        }

        internal Paragraph(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
            _format = new ParagraphFormat((W.Paragraph)element);
        }

        public override NodeType NodeType
        {
            get { return NodeType.Paragraph; }
        }

        public ParagraphFormat ParagraphFormat
        {
            get { return _format; }
        }

        /// <summary>
        /// The runs, field characters, shapes and comments, also those inside hyperlinks, tracked changes
        /// and content controls.
        /// </summary>
        internal override List<Node> Children()
        {
            return Wrap(Inlines(Element));
        }

        public override string GetText()
        {
            return base.GetText() + "\r";
        }

        /// <summary>
        /// A paragraph that ends a section passes the section's properties on to the paragraph before it;
        /// when there is none it stays, emptied, to keep the section.
        /// </summary>
        public override void Remove()
        {
            W.ParagraphProperties properties = ((W.Paragraph)Element).ParagraphProperties;
            W.SectionProperties section = properties == null ? null : properties.GetFirstChild<W.SectionProperties>();
            if (section == null)
            {
                base.Remove();
                return;
            }
            W.Paragraph previous = Element.PreviousSibling() as W.Paragraph;
            if (previous != null && (previous.ParagraphProperties == null || previous.ParagraphProperties.GetFirstChild<W.SectionProperties>() == null))
            {
                section.Remove();
                if (previous.ParagraphProperties == null)
                    previous.ParagraphProperties = new W.ParagraphProperties();
                previous.ParagraphProperties.AppendChild(section);
                base.Remove();
            }
            else
            {
                foreach (OpenXmlElement child in Element.ChildElements.Where(c => !(c is W.ParagraphProperties)).ToList())
                    child.Remove();
            }
        }

        internal static IEnumerable<W.Run> Inlines(OpenXmlElement container)
        {
            foreach (OpenXmlElement child in container.ChildElements)
            {
                if (child is W.Run)
                    yield return (W.Run)child;
                else if (child is W.Hyperlink || child is W.InsertedRun || child is W.DeletedRun || child is W.MoveFromRun
                    || child is W.MoveToRun || child is W.CustomXmlRun || child is W.SimpleField
                    || child is W.SdtRun || child is W.SdtContentRun)
                    foreach (W.Run inner in Inlines(child))
                        yield return inner;
            }
        }
    }

    public class ParagraphFormat
    {
        private readonly W.Paragraph _paragraph;

        internal ParagraphFormat(W.Paragraph paragraph)
        {
            _paragraph = paragraph;
        }

        public ParagraphAlignment Alignment
        {
            get
            {
                W.Justification justification = _paragraph.ParagraphProperties == null ? null : _paragraph.ParagraphProperties.Justification;
                if (justification == null || justification.Val == null)
                    return ParagraphAlignment.Left;
                W.JustificationValues value = justification.Val.Value;
                return value == W.JustificationValues.Center ? ParagraphAlignment.Center
                    : value == W.JustificationValues.Right || value == W.JustificationValues.End ? ParagraphAlignment.Right
                    : value == W.JustificationValues.Both ? ParagraphAlignment.Justify
                    : ParagraphAlignment.Left;
            }
            set
            {
                if (_paragraph.ParagraphProperties == null)
                    _paragraph.ParagraphProperties = new W.ParagraphProperties();
                _paragraph.ParagraphProperties.Justification = new W.Justification
                {
                    Val = value == ParagraphAlignment.Center ? W.JustificationValues.Center
                        : value == ParagraphAlignment.Right ? W.JustificationValues.Right
                        : value == ParagraphAlignment.Justify ? W.JustificationValues.Both
                        : W.JustificationValues.Left
                };
            }
        }
    }

    /// <summary>
    /// A run of text. Its text shows tabs as '\t', page breaks as '\f', column breaks as '\u000e' and
    /// line breaks as '\v'; a run of a field code holds the code.
    /// </summary>
    public class Run : Node
    {
        internal Run(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.Run; }
        }

        public Paragraph ParentParagraph
        {
            get { return ParentNode as Paragraph; }
        }

        public string Text
        {
            get
            {
                StringBuilder text = new StringBuilder();
                foreach (OpenXmlElement child in Element.ChildElements)
                {
                    if (child is W.Text || child is W.DeletedText || child is W.FieldCode || child is W.DeletedFieldCode)
                        text.Append(child.InnerText);
                    else if (child is W.TabChar || child is W.PositionalTab)
                        text.Append('\t');
                    else if (child is W.Break)
                    {
                        W.Break br = (W.Break)child;
                        text.Append(br.Type == null || br.Type.Value == W.BreakValues.TextWrapping ? '\v'
                            : br.Type.Value == W.BreakValues.Page ? '\f' : '\u000e');
                    }
                    else if (child is W.CarriageReturn)
                        text.Append('\v');
                    else if (child is W.NoBreakHyphen)
                        text.Append('\u001e');
                    else if (child is W.SoftHyphen)
                        text.Append('\u001f');
                }
                return text.ToString();
            }
            set
            {
                // New text takes the kind of text the run held: field code, deleted text or plain text.
                bool code = Element.Elements<W.FieldCode>().Any();
                bool deleted = Element.Elements<W.DeletedText>().Any();
                foreach (OpenXmlElement child in Element.ChildElements.Where(c => !(c is W.RunProperties)).ToList())
                    child.Remove();
                StringBuilder pending = new StringBuilder();
                foreach (char c in (value ?? "") + "\0")
                {
                    if (c != '\t' && c != '\f' && c != '\v' && c != '\u000e' && c != '\0')
                    {
                        pending.Append(c);
                        continue;
                    }
                    if (pending.Length > 0)
                    {
                        OpenXmlLeafTextElement text = code ? new W.FieldCode() : deleted ? (OpenXmlLeafTextElement)new W.DeletedText() : new W.Text();
                        text.Text = pending.ToString();
                        text.SetAttribute(new OpenXmlAttribute("xml", "space", "http://www.w3.org/XML/1998/namespace", "preserve"));
                        Element.AppendChild(text);
                        pending.Clear();
                    }
                    if (c == '\t')
                        Element.AppendChild(new W.TabChar());
                    else if (c == '\f')
                        Element.AppendChild(new W.Break { Type = W.BreakValues.Page });
                    else if (c == '\v')
                        Element.AppendChild(new W.Break());
                    else if (c == '\u000e')
                        Element.AppendChild(new W.Break { Type = W.BreakValues.Column });
                }
            }
        }

        public override string GetText()
        {
            return Text;
        }

        /// <summary>
        /// The node a w:r stands for: a field character, a shape, a comment or a run of text.
        /// </summary>
        internal static Node Create(Document doc, W.Run element)
        {
            W.FieldChar fieldChar = element.GetFirstChild<W.FieldChar>();
            if (fieldChar != null && fieldChar.FieldCharType != null)
            {
                W.FieldCharValues type = fieldChar.FieldCharType.Value;
                if (type == W.FieldCharValues.Begin)
                    return new FieldStart(doc, element);
                if (type == W.FieldCharValues.Separate)
                    return new FieldSeparator(doc, element);
                return new FieldEnd(doc, element);
            }
            if (element.GetFirstChild<W.Picture>() != null || element.GetFirstChild<W.Drawing>() != null || element.GetFirstChild<W.EmbeddedObject>() != null)
                return new Drawing.Shape(doc, element);
            if (element.GetFirstChild<W.CommentReference>() != null)
                return new Comment(doc, element);
            return new Run(doc, element);
        }
    }
}
