// Comments of a ZenbeMex document: the reference run in the text, its marked range and its entry in the comments part.
namespace ZenbeMex
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using W = DocumentFormat.OpenXml.Wordprocessing;
    using W15 = DocumentFormat.OpenXml.Office2013.Word;

    public class Comment : Node
    {
        internal Comment(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.Comment; }
        }

        private string Id
        {
            get { return Element.GetFirstChild<W.CommentReference>().Id; }
        }

        private W.Comment Content
        {
            get
            {
                WordprocessingCommentsPart part = Doc.Package.MainDocumentPart.WordprocessingCommentsPart;
                return part == null || part.Comments == null ? null : part.Comments.Elements<W.Comment>().FirstOrDefault(c => c.Id == Id);
            }
        }

        public override string GetText()
        {
            W.Comment content = Content;
            StringBuilder text = new StringBuilder();
            if (content != null)
                foreach (W.Paragraph paragraph in content.Elements<W.Paragraph>())
                    text.Append(Doc.Wrap(paragraph).GetText());
            return text.ToString();
        }

        /// <summary>
        /// Removes the comment with its marked range and its text.
        /// </summary>
        public override void Remove()
        {
            if (Element.Parent == null)
                return;
            string id = Id;
            W.Comment content = Content;
            OpenXmlElement root = Element.Ancestors().Last();
            foreach (OpenXmlElement mark in root.Descendants<W.CommentRangeStart>().Where(m => m.Id == id).Cast<OpenXmlElement>()
                .Concat(root.Descendants<W.CommentRangeEnd>().Where(m => m.Id == id)).ToList())
                mark.Remove();
            base.Remove();
            if (content == null)
                return;
            HashSet<string> paragraphs = new HashSet<string>(content.Descendants<W.Paragraph>()
                .Where(p => p.ParagraphId != null).Select(p => p.ParagraphId.Value));
            WordprocessingCommentsExPart extended = Doc.Package.MainDocumentPart.WordprocessingCommentsExPart;
            if (extended != null && extended.CommentsEx != null)
                foreach (W15.CommentEx entry in extended.CommentsEx.Elements<W15.CommentEx>().Where(e => e.ParaId != null && paragraphs.Contains(e.ParaId.Value)).ToList())
                    entry.Remove();
            content.Remove();
        }
    }
}
