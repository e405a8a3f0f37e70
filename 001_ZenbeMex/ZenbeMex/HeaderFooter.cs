// Headers and footers of a ZenbeMex document: header and footer parts of the .docx package, referred to from a section's properties.
namespace ZenbeMex
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    public enum HeaderFooterType
    {
        HeaderEven,
        HeaderPrimary,
        FooterEven,
        FooterPrimary,
        HeaderFirst,
        FooterFirst
    }

    public class HeaderFooter : CompositeNode
    {
        /// <summary>
        /// A new, empty header or footer; it is in the document once added to a section's HeadersFooters.
        /// </summary>
        public HeaderFooter(Document doc, HeaderFooterType headerFooterType)
            : base(doc, IsHeaderType(headerFooterType) ? (OpenXmlElement)new W.Header() : new W.Footer())
        {
            HeaderFooterType = headerFooterType;
        }

        internal HeaderFooter(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.HeaderFooter; }
        }

        internal HeaderFooterType HeaderFooterType { get; set; }

        internal bool IsHeader
        {
            get { return Element is W.Header; }
        }

        public override CompositeNode ParentNode
        {
            get { return Doc.Sections.FirstOrDefault(s => s.HeadersFooters.Contains(this)); }
        }

        internal override List<Node> Children()
        {
            return Wrap(Blocks(Element));
        }

        internal static bool IsHeaderType(HeaderFooterType type)
        {
            return type == HeaderFooterType.HeaderPrimary || type == HeaderFooterType.HeaderFirst || type == HeaderFooterType.HeaderEven;
        }

        internal static W.HeaderFooterValues Kind(HeaderFooterType type)
        {
            return type == HeaderFooterType.HeaderFirst || type == HeaderFooterType.FooterFirst ? W.HeaderFooterValues.First
                : type == HeaderFooterType.HeaderEven || type == HeaderFooterType.FooterEven ? W.HeaderFooterValues.Even
                : W.HeaderFooterValues.Default;
        }
    }

    /// <summary>
    /// The headers and footers a section refers to.
    /// </summary>
    public class HeaderFooterCollection : IEnumerable<HeaderFooter>
    {
        private readonly Section _section;

        internal HeaderFooterCollection(Section section)
        {
            _section = section;
        }

        private MainDocumentPart Main
        {
            get { return _section.Doc.Package.MainDocumentPart; }
        }

        /// <summary>
        /// The header or footer of that type, or null when the section has none of its own.
        /// </summary>
        public HeaderFooter this[HeaderFooterType headerFooterType]
        {
            get { return this.FirstOrDefault(h => h.HeaderFooterType == headerFooterType); }
        }

        /// <summary>
        /// Puts the header or footer into the package and the section; one of the same type is replaced.
        /// </summary>
        public void Add(HeaderFooter headerFooter)
        {
            W.HeaderFooterValues kind = HeaderFooter.Kind(headerFooter.HeaderFooterType);
            string id;
            if (headerFooter.IsHeader)
            {
                HeaderPart part = Main.AddNewPart<HeaderPart>();
                part.Header = (W.Header)headerFooter.Element;
                id = Main.GetIdOfPart(part);
                foreach (W.HeaderReference old in _section.Properties.Elements<W.HeaderReference>().Where(r => r.Type != null && r.Type.Value == kind).ToList())
                    old.Remove();
                _section.Properties.InsertAt(new W.HeaderReference { Type = kind, Id = id }, 0);
            }
            else
            {
                FooterPart part = Main.AddNewPart<FooterPart>();
                part.Footer = (W.Footer)headerFooter.Element;
                id = Main.GetIdOfPart(part);
                foreach (W.FooterReference old in _section.Properties.Elements<W.FooterReference>().Where(r => r.Type != null && r.Type.Value == kind).ToList())
                    old.Remove();
                _section.Properties.InsertAt(new W.FooterReference { Type = kind, Id = id }, 0);
            }
        }

        public IEnumerator<HeaderFooter> GetEnumerator()
        {
            List<HeaderFooter> list = new List<HeaderFooter>();
            foreach (OpenXmlElement reference in _section.Properties.ChildElements)
            {
                W.HeaderReference header = reference as W.HeaderReference;
                W.FooterReference footer = reference as W.FooterReference;
                if (header == null && footer == null)
                    continue;
                string id = header != null ? header.Id : footer.Id;
                W.HeaderFooterValues kind = header != null ? (header.Type == null ? W.HeaderFooterValues.Default : header.Type.Value)
                    : (footer.Type == null ? W.HeaderFooterValues.Default : footer.Type.Value);
                OpenXmlPart part = Main.GetPartById(id);
                OpenXmlElement root = header != null ? (OpenXmlElement)((HeaderPart)part).Header : ((FooterPart)part).Footer;
                HeaderFooter node = (HeaderFooter)_section.Doc.Wrap(root);
                node.HeaderFooterType = kind == W.HeaderFooterValues.First ? (header != null ? HeaderFooterType.HeaderFirst : HeaderFooterType.FooterFirst)
                    : kind == W.HeaderFooterValues.Even ? (header != null ? HeaderFooterType.HeaderEven : HeaderFooterType.FooterEven)
                    : (header != null ? HeaderFooterType.HeaderPrimary : HeaderFooterType.FooterPrimary);
                list.Add(node);
            }
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
