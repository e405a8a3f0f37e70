// Copies the body of one .docx package into another (DocumentFormat.OpenXml) for Document.AppendDocument: parts it refers to, styles and list definitions come along.
namespace ZenbeMex
{
    using System.Collections.Generic;
    using System.Linq;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    internal class SectionAppender
    {
        private const string RelationshipNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private const string OfficeNamespace = "urn:schemas-microsoft-com:office:office";
        private const string WordNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        private readonly Document _source;
        private readonly Document _target;
        private readonly ImportFormatMode _mode;
        private readonly Dictionary<string, string> _styles = new Dictionary<string, string>();
        private readonly Dictionary<int, int> _lists = new Dictionary<int, int>();
        private readonly Dictionary<string, string> _relationships = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _notes = new Dictionary<string, string>();

        internal SectionAppender(Document source, Document target, ImportFormatMode mode)
        {
            _source = source;
            _target = target;
            _mode = mode;
        }

        private MainDocumentPart SourceMain
        {
            get { return _source.Package.MainDocumentPart; }
        }

        private MainDocumentPart TargetMain
        {
            get { return _target.Package.MainDocumentPart; }
        }

        /// <summary>
        /// The target's last section comes to end with a paragraph, and the source's sections follow it.
        /// </summary>
        internal void AppendBody()
        {
            W.Body body = _target.Body;
            W.SectionProperties end = body.GetFirstChild<W.SectionProperties>();
            W.Paragraph last = end.PreviousSibling() as W.Paragraph;
            if (last == null || (last.ParagraphProperties != null && last.ParagraphProperties.GetFirstChild<W.SectionProperties>() != null))
            {
                last = new W.Paragraph();
                end.InsertBeforeSelf(last);
            }
            if (last.ParagraphProperties == null)
                last.ParagraphProperties = new W.ParagraphProperties();
            end.Remove();
            last.ParagraphProperties.AddChild(end);

            foreach (OpenXmlElement child in _source.Body.ChildElements)
                body.AppendChild(Import(child));
        }

        private OpenXmlElement Import(OpenXmlElement element)
        {
            OpenXmlElement copy = element.CloneNode(true);
            foreach (OpenXmlElement e in new[] { copy }.Concat(copy.Descendants()))
            {
                foreach (OpenXmlAttribute attribute in e.GetAttributes())
                    if (attribute.NamespaceUri == RelationshipNamespace || (attribute.NamespaceUri == OfficeNamespace && attribute.LocalName == "relid"))
                        e.SetAttribute(new OpenXmlAttribute(attribute.Prefix, attribute.LocalName, attribute.NamespaceUri, Relationship(attribute.Value)));
                if (e is W.ParagraphStyleId)
                    ((W.ParagraphStyleId)e).Val = Style(((W.ParagraphStyleId)e).Val);
                else if (e is W.RunStyle)
                    ((W.RunStyle)e).Val = Style(((W.RunStyle)e).Val);
                else if (e is W.TableStyle)
                    ((W.TableStyle)e).Val = Style(((W.TableStyle)e).Val);
                else if (e is W.NumberingId && ((W.NumberingId)e).Val != null)
                    ((W.NumberingId)e).Val = List(((W.NumberingId)e).Val.Value);
                else if (e is W.CommentReference || e is W.CommentRangeStart || e is W.CommentRangeEnd || e is W.FootnoteReference || e is W.EndnoteReference)
                    e.SetAttribute(new OpenXmlAttribute("w", "id", WordNamespace, Note(e, e.GetAttribute("id", WordNamespace).Value)));
            }
            return copy;
        }

        /// <summary>
        /// Parts (pictures, headers, charts, ...) are copied once; hyperlinks and other outside targets get
        /// new relationships.
        /// </summary>
        private string Relationship(string id)
        {
            string mapped;
            if (_relationships.TryGetValue(id, out mapped))
                return mapped;
            OpenXmlPart part;
            HyperlinkRelationship link = SourceMain.HyperlinkRelationships.FirstOrDefault(r => r.Id == id);
            ExternalRelationship external = SourceMain.ExternalRelationships.FirstOrDefault(r => r.Id == id);
            if (SourceMain.TryGetPartById(id, out part))
                mapped = TargetMain.GetIdOfPart(TargetMain.AddPart(part));
            else if (link != null)
                mapped = TargetMain.AddHyperlinkRelationship(link.Uri, link.IsExternal).Id;
            else if (external != null)
                mapped = TargetMain.AddExternalRelationship(external.RelationshipType, external.Uri).Id;
            else
                mapped = id;
            _relationships[id] = mapped;
            return mapped;
        }

        /// <summary>
        /// The comment, footnote or endnote a reference names is copied under a new number; a new footnotes
        /// or endnotes part takes the source's separators along.
        /// </summary>
        private string Note(OpenXmlElement reference, string id)
        {
            string kind = reference is W.FootnoteReference ? "footnote" : reference is W.EndnoteReference ? "endnote" : "comment";
            string mapped;
            if (_notes.TryGetValue(kind + id, out mapped))
                return mapped;
            OpenXmlElement source = kind == "footnote" ? (OpenXmlElement)(SourceMain.FootnotesPart == null ? null : SourceMain.FootnotesPart.Footnotes)
                : kind == "endnote" ? (OpenXmlElement)(SourceMain.EndnotesPart == null ? null : SourceMain.EndnotesPart.Endnotes)
                : (SourceMain.WordprocessingCommentsPart == null ? null : SourceMain.WordprocessingCommentsPart.Comments);
            OpenXmlElement note = source == null ? null : source.ChildElements.FirstOrDefault(n => NoteId(n) == id);
            if (note == null)
                return _notes[kind + id] = id;

            OpenXmlElement target;
            if (kind == "footnote")
            {
                FootnotesPart part = TargetMain.FootnotesPart ?? TargetMain.AddNewPart<FootnotesPart>();
                if (part.Footnotes == null)
                    part.Footnotes = new W.Footnotes(source.Elements<W.Footnote>().Where(n => n.Type != null).Select(n => n.CloneNode(true)));
                target = part.Footnotes;
            }
            else if (kind == "endnote")
            {
                EndnotesPart part = TargetMain.EndnotesPart ?? TargetMain.AddNewPart<EndnotesPart>();
                if (part.Endnotes == null)
                    part.Endnotes = new W.Endnotes(source.Elements<W.Endnote>().Where(n => n.Type != null).Select(n => n.CloneNode(true)));
                target = part.Endnotes;
            }
            else
            {
                WordprocessingCommentsPart part = TargetMain.WordprocessingCommentsPart ?? TargetMain.AddNewPart<WordprocessingCommentsPart>();
                if (part.Comments == null)
                    part.Comments = new W.Comments();
                target = part.Comments;
            }
            int next = target.ChildElements.Select(n => { int number; return int.TryParse(NoteId(n), out number) ? number : 0; }).DefaultIfEmpty(0).Max() + 1;
            OpenXmlElement copy = note.CloneNode(true);
            copy.SetAttribute(new OpenXmlAttribute("w", "id", WordNamespace, next.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            target.AppendChild(copy);
            return _notes[kind + id] = next.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string NoteId(OpenXmlElement note)
        {
            return note.GetAttribute("id", WordNamespace).Value;
        }

        /// <summary>
        /// A style the target lacks is copied; one that differs comes in under a new name unless the
        /// destination's styles are to be used.
        /// </summary>
        private string Style(string id)
        {
            string mapped;
            if (id == null)
                return null;
            if (_styles.TryGetValue(id, out mapped))
                return mapped;
            W.Styles sourceStyles = SourceMain.StyleDefinitionsPart == null ? null : SourceMain.StyleDefinitionsPart.Styles;
            W.Style source = sourceStyles == null ? null : sourceStyles.Elements<W.Style>().FirstOrDefault(s => s.StyleId == id);
            _styles[id] = id;
            if (source == null)
                return id;
            StyleDefinitionsPart part = TargetMain.StyleDefinitionsPart ?? TargetMain.AddNewPart<StyleDefinitionsPart>();
            if (part.Styles == null)
                part.Styles = new W.Styles();
            W.Style existing = part.Styles.Elements<W.Style>().FirstOrDefault(s => s.StyleId == id);
            if (existing != null && (_mode == ImportFormatMode.UseDestinationStyles || existing.OuterXml == source.OuterXml))
                return id;

            W.Style copy = (W.Style)source.CloneNode(true);
            if (existing != null)
            {
                int n = 1;
                while (part.Styles.Elements<W.Style>().Any(s => s.StyleId == id + "_" + n))
                    n++;
                copy.StyleId = id + "_" + n;
                if (copy.StyleName != null)
                    copy.StyleName.Val = copy.StyleName.Val + "_" + n;
                copy.Default = null;
                _styles[id] = copy.StyleId;
            }
            part.Styles.AppendChild(copy);
            foreach (OpenXmlElement reference in copy.Elements().Where(e => e is W.BasedOn || e is W.NextParagraphStyle || e is W.LinkedStyle).ToList())
            {
                W.String253Type name = (W.String253Type)reference;
                name.Val = Style(name.Val);
            }
            foreach (W.NumberingId list in copy.Descendants<W.NumberingId>().Where(l => l.Val != null))
                list.Val = List(list.Val.Value);
            return _styles[id];
        }

        /// <summary>
        /// A list of the source comes in with its definition under new numbers.
        /// </summary>
        private int List(int id)
        {
            int mapped;
            if (_lists.TryGetValue(id, out mapped))
                return mapped;
            W.Numbering sourceNumbering = SourceMain.NumberingDefinitionsPart == null ? null : SourceMain.NumberingDefinitionsPart.Numbering;
            W.NumberingInstance instance = sourceNumbering == null ? null
                : sourceNumbering.Elements<W.NumberingInstance>().FirstOrDefault(n => n.NumberID != null && n.NumberID.Value == id);
            W.AbstractNum definition = instance == null || instance.AbstractNumId == null ? null
                : sourceNumbering.Elements<W.AbstractNum>().FirstOrDefault(a => a.AbstractNumberId != null && a.AbstractNumberId.Value == instance.AbstractNumId.Val.Value);
            if (definition == null)
                return _lists[id] = id;

            NumberingDefinitionsPart part = TargetMain.NumberingDefinitionsPart ?? TargetMain.AddNewPart<NumberingDefinitionsPart>();
            if (part.Numbering == null)
                part.Numbering = new W.Numbering();
            W.Numbering numbering = part.Numbering;
            int abstractId = numbering.Elements<W.AbstractNum>().Select(a => a.AbstractNumberId == null ? 0 : a.AbstractNumberId.Value).DefaultIfEmpty(-1).Max() + 1;
            int numberId = numbering.Elements<W.NumberingInstance>().Select(n => n.NumberID == null ? 0 : n.NumberID.Value).DefaultIfEmpty(0).Max() + 1;
            W.AbstractNum newDefinition = (W.AbstractNum)definition.CloneNode(true);
            newDefinition.AbstractNumberId = abstractId;
            W.NumberingInstance newInstance = (W.NumberingInstance)instance.CloneNode(true);
            newInstance.NumberID = numberId;
            newInstance.AbstractNumId.Val = abstractId;
            W.NumberingInstance firstInstance = numbering.GetFirstChild<W.NumberingInstance>();
            if (firstInstance != null)
                firstInstance.InsertBeforeSelf(newDefinition);
            else
                numbering.AppendChild(newDefinition);
            numbering.AppendChild(newInstance);
            return _lists[id] = numberId;
        }
    }
}
