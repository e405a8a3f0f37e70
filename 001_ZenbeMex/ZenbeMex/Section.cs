// Sections of a ZenbeMex document: each stands for the section properties (w:sectPr) that end it, its body for the paragraphs and tables before them.
namespace ZenbeMex
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    public class Section : CompositeNode
    {
        private readonly Body _body;

        internal Section(Document doc, W.SectionProperties element)
            : base(doc, element)
        {
            _body = new Body(this);
        }

        public override NodeType NodeType
        {
            get { return NodeType.Section; }
        }

        public override CompositeNode ParentNode
        {
            get { return Element.Parent == null ? null : Doc; }
        }

        public Body Body
        {
            get { return _body; }
        }

        public HeaderFooterCollection HeadersFooters
        {
            get { return new HeaderFooterCollection(this); }
        }

        internal W.SectionProperties Properties
        {
            get { return (W.SectionProperties)Element; }
        }

        internal override List<Node> Children()
        {
            List<Node> children = new List<Node> { _body };
            children.AddRange(HeadersFooters.Cast<Node>());
            return children;
        }
    }

    public class SectionCollection : IEnumerable<Section>
    {
        private readonly List<Section> _sections;

        internal SectionCollection(Document doc)
        {
            _sections = doc.Children().Cast<Section>().ToList();
        }

        public int IndexOf(Section section)
        {
            return _sections.IndexOf(section);
        }

        public IEnumerator<Section> GetEnumerator()
        {
            return _sections.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The main text of a section.
    /// </summary>
    public class Body : CompositeNode
    {
        private readonly Section _section;

        internal Body(Section section)
            : base(section.Doc, null)
        {
            _section = section;
        }

        public override NodeType NodeType
        {
            get { return NodeType.Body; }
        }

        public override CompositeNode ParentNode
        {
            get { return _section; }
        }

        internal override List<Node> Children()
        {
            return Wrap(Doc.SectionBlocks(_section.Properties));
        }

        /// <summary>
        /// New paragraphs and tables go to the end of the section, before the paragraph that ends it.
        /// </summary>
        public override Node AppendChild(Node newChild)
        {
            W.SectionProperties end = _section.Properties;
            if (end.Parent == Doc.Body)
                end.InsertBeforeSelf(newChild.Element);
            else
                end.Parent.Parent.InsertBeforeSelf(newChild.Element);
            return newChild;
        }
    }
}
