// Tracked changes of a .docx package (DocumentFormat.OpenXml): accepting them all, or rejecting them all to show the original.
namespace ZenbeMex
{
    using System.Collections.Generic;
    using System.Linq;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    internal static class TrackedChanges
    {
        internal static void Apply(WordprocessingDocument package, bool accept)
        {
            MainDocumentPart main = package.MainDocumentPart;
            List<OpenXmlElement> roots = new List<OpenXmlElement> { main.Document };
            roots.AddRange(main.HeaderParts.Select(p => (OpenXmlElement)p.Header));
            roots.AddRange(main.FooterParts.Select(p => (OpenXmlElement)p.Footer));
            if (main.FootnotesPart != null)
                roots.Add(main.FootnotesPart.Footnotes);
            if (main.EndnotesPart != null)
                roots.Add(main.EndnotesPart.Endnotes);
            if (main.WordprocessingCommentsPart != null)
                roots.Add(main.WordprocessingCommentsPart.Comments);
            if (main.StyleDefinitionsPart != null)
                roots.Add(main.StyleDefinitionsPart.Styles);
            if (main.NumberingDefinitionsPart != null)
                roots.Add(main.NumberingDefinitionsPart.Numbering);
            foreach (OpenXmlElement root in roots.Where(r => r != null))
                Apply(root, accept);
        }

        private static void Apply(OpenXmlElement root, bool accept)
        {
            // Inserted and deleted text: what stays loses its mark, the rest goes.
            foreach (OpenXmlElement change in root.Descendants().Where(e => e is W.InsertedRun || e is W.MoveToRun
                || e is W.DeletedRun || e is W.MoveFromRun).ToList())
            {
                if (change.Parent == null)
                    continue;
                bool inserted = change is W.InsertedRun || change is W.MoveToRun;
                if (inserted == accept)
                {
                    if (!accept)
                        Undelete(change);
                    Unwrap(change);
                }
                else
                    change.Remove();
            }
            foreach (OpenXmlElement mark in root.Descendants().Where(e => e is W.MoveFromRangeStart || e is W.MoveFromRangeEnd
                || e is W.MoveToRangeStart || e is W.MoveToRangeEnd).ToList())
                mark.Remove();

            // Inserted and deleted paragraph marks join a paragraph to the next one; rows go with their mark.
            foreach (OpenXmlElement mark in root.Descendants().Where(e => (e is W.Inserted || e is W.Deleted || e is W.MoveFrom || e is W.MoveTo)
                && (e.Parent is W.ParagraphMarkRunProperties || e.Parent is W.TableRowProperties)).ToList())
            {
                bool inserted = mark is W.Inserted || mark is W.MoveTo;
                OpenXmlElement owner = mark.Parent.Parent is W.ParagraphProperties ? mark.Parent.Parent.Parent : mark.Parent.Parent;
                mark.Remove();
                if (inserted == accept)
                    continue;
                if (owner is W.TableRow)
                    owner.Remove();
                else
                    JoinNext((W.Paragraph)owner);
            }

            // Formatting changes: accepted, the old settings go; rejected, they come back.
            foreach (OpenXmlElement change in root.Descendants().Where(IsPropertyChange).ToList())
            {
                if (!accept && change.FirstChild != null)
                {
                    OpenXmlElement settings = change.Parent;
                    foreach (OpenXmlElement current in settings.ChildElements.Where(c => c != change && !(c is W.ParagraphMarkRunProperties)
                        && !(c is W.SectionProperties) && !(c is W.HeaderReference) && !(c is W.FooterReference)).ToList())
                        current.Remove();
                    int at = 0;
                    foreach (OpenXmlElement old in change.FirstChild.ChildElements)
                        settings.InsertAt(old.CloneNode(true), at++);
                }
                change.Remove();
            }
        }

        private static bool IsPropertyChange(OpenXmlElement e)
        {
            return e is W.RunPropertiesChange || e is W.ParagraphPropertiesChange || e is W.ParagraphMarkRunPropertiesChange
                || e is W.SectionPropertiesChange || e is W.TablePropertiesChange || e is W.TableRowPropertiesChange
                || e is W.TableCellPropertiesChange || e is W.TableGridChange || e is W.TablePropertyExceptionsChange;
        }

        private static void Unwrap(OpenXmlElement wrapper)
        {
            foreach (OpenXmlElement child in wrapper.ChildElements.ToList())
            {
                child.Remove();
                wrapper.InsertBeforeSelf(child);
            }
            wrapper.Remove();
        }

        /// <summary>
        /// Deleted text and field code become text and field code again.
        /// </summary>
        private static void Undelete(OpenXmlElement change)
        {
            foreach (W.DeletedText text in change.Descendants<W.DeletedText>().ToList())
                text.Parent.ReplaceChild(new W.Text(text.Text) { Space = SpaceProcessingModeValues.Preserve }, text);
            foreach (W.DeletedFieldCode code in change.Descendants<W.DeletedFieldCode>().ToList())
                code.Parent.ReplaceChild(new W.FieldCode(code.Text) { Space = SpaceProcessingModeValues.Preserve }, code);
        }

        /// <summary>
        /// Moves the paragraph's content to the start of the next paragraph, whose mark stays; a paragraph
        /// that ends a section or has no next paragraph keeps its content.
        /// </summary>
        private static void JoinNext(W.Paragraph paragraph)
        {
            W.Paragraph next = paragraph.NextSibling() as W.Paragraph;
            if (next == null || (paragraph.ParagraphProperties != null && paragraph.ParagraphProperties.GetFirstChild<W.SectionProperties>() != null))
                return;
            int at = next.ParagraphProperties == null ? 0 : 1;
            foreach (OpenXmlElement child in paragraph.ChildElements.Where(c => !(c is W.ParagraphProperties)).ToList())
            {
                child.Remove();
                next.InsertAt(child, at++);
            }
            paragraph.Remove();
        }
    }
}
