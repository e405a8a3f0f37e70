// Document tree of the ZenbeMex API: every node stands for an element of the .docx package (DocumentFormat.OpenXml).
namespace ZenbeMex
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using DocumentFormat.OpenXml;
    using W = DocumentFormat.OpenXml.Wordprocessing;

    public enum NodeType
    {
        Any,
        Document,
        Section,
        Body,
        HeaderFooter,
        Table,
        Row,
        Cell,
        Paragraph,
        Run,
        FieldStart,
        FieldSeparator,
        FieldEnd,
        Comment,
        Shape,
        BookmarkEnd,
        BookmarkStart,
        BuildingBlock,
        CommentRangeEnd,
        CommentRangeStart,
        CustomXmlMarkup,
        EditableRangeEnd,
        EditableRangeStart,
        Footnote,
        FormField,
        GlossaryDocument,
        GroupShape,
        MARKED_LITERAL,
        MoveFromRangeEnd,
        MoveFromRangeStart,
        MoveToRangeEnd,
        MoveToRangeStart,
        Null,
        OfficeMath,
        SmartTag,
        SpecialChar,
        StructuredDocumentTag,
        StructuredDocumentTagRangeEnd,
        StructuredDocumentTagRangeStart,
        SubDocument,
        System
    }

    /// <summary>
    /// A node wraps one element of the package; the document hands out one node object per element.
    /// </summary>
    public abstract class Node
    {
        internal Document Doc;
        internal OpenXmlElement Element;

        internal Node(Document doc, OpenXmlElement element)
        {
            Doc = doc;
            Element = element;
            if (doc != null && element != null)
                doc.Register(element, this);
        }

        public abstract NodeType NodeType { get; }

        public Document Document
        {
            get { return Doc; }
        }

        /// <summary>
        /// The nearest enclosing node; null while the node is not in the document.
        /// </summary>
        public virtual CompositeNode ParentNode
        {
            get
            {
                for (OpenXmlElement e = Element == null ? null : Element.Parent; e != null; e = e.Parent)
                {
                    if (e is W.Body)
                        return Doc.SectionOf(Element).Body;
                    if (e is W.TextBoxContent || e is W.Comment)
                        return null;
                    CompositeNode parent = Doc.Wrap(e) as CompositeNode;
                    if (parent != null)
                        return parent;
                }
                return null;
            }
        }

        public Node NextSibling
        {
            get
            {
                CompositeNode parent = ParentNode;
                if (parent == null)
                    return null;
                List<Node> siblings = parent.Children();
                int index = siblings.IndexOf(this) + 1;
                return index < siblings.Count ? siblings[index] : null;
            }
        }

        public virtual string GetText()
        {
            return "";
        }

        public Node Clone(bool isCloneChildren)
        {
            return Doc.Wrap(Element.CloneNode(isCloneChildren));
        }

        public virtual void Remove()
        {
            if (Element != null && Element.Parent != null)
                Element.Remove();
        }
    }

    public abstract class CompositeNode : Node
    {
        internal CompositeNode(Document doc, OpenXmlElement element)
            : base(doc, element)
        {
        }

        /// <summary>
        /// The child nodes in document order.
        /// </summary>
        internal abstract List<Node> Children();

        public NodeCollection ChildNodes
        {
            get { return new NodeCollection(Children()); }
        }

        public Node FirstChild
        {
            get { return Children().FirstOrDefault(); }
        }

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            // Simple fields and hyperlinks show as field characters once written as complex fields.
            if (nodeType == NodeType.FieldStart || nodeType == NodeType.FieldSeparator || nodeType == NodeType.FieldEnd)
                Fields.ComplexFields.Normalize(Doc);
            List<Node> found = new List<Node>();
            Collect(nodeType, isDeep, found, new HashSet<Node>());
            return new NodeCollection(found);
        }

        private void Collect(NodeType nodeType, bool isDeep, List<Node> found, HashSet<Node> seen)
        {
            foreach (Node child in Children())
            {
                // A header part that several sections refer to is visited once.
                if (!seen.Add(child))
                    continue;
                if (nodeType == NodeType.Any || child.NodeType == nodeType)
                    found.Add(child);
                CompositeNode composite = child as CompositeNode;
                if (isDeep && composite != null)
                    composite.Collect(nodeType, true, found, seen);
            }
        }

        public virtual Node AppendChild(Node newChild)
        {
            Element.AppendChild(newChild.Element);
            return newChild;
        }

        public Node InsertBefore(Node newChild, Node refChild)
        {
            if (refChild == null)
                return AppendChild(newChild);
            refChild.Element.InsertBeforeSelf(newChild.Element);
            return newChild;
        }

        public Node RemoveChild(Node oldChild)
        {
            oldChild.Remove();
            return oldChild;
        }

        public override string GetText()
        {
            StringBuilder text = new StringBuilder();
            foreach (Node child in Children())
                text.Append(child.GetText());
            return text.ToString();
        }

        /// <summary>
        /// Paragraphs and tables of a story, seen through content controls and custom XML.
        /// </summary>
        internal static IEnumerable<OpenXmlElement> Blocks(OpenXmlElement container)
        {
            foreach (OpenXmlElement child in container.ChildElements)
            {
                if (child is W.Paragraph || child is W.Table)
                    yield return child;
                else if (child is W.SdtBlock || child is W.SdtContentBlock || child is W.CustomXmlBlock)
                    foreach (OpenXmlElement inner in Blocks(child))
                        yield return inner;
            }
        }

        internal List<Node> Wrap(IEnumerable<OpenXmlElement> elements)
        {
            return elements.Select(e => Doc.Wrap(e)).Where(n => n != null).ToList();
        }
    }

    /// <summary>
    /// A list of nodes taken when it was asked for; Clear removes them all from the document.
    /// </summary>
    public class NodeCollection : IEnumerable<Node>
    {
        private readonly List<Node> _nodes;

        internal NodeCollection(List<Node> nodes)
        {
            _nodes = nodes;
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public Node this[int index]
        {
            get { return _nodes[index]; }
        }

        public void Clear()
        {
            foreach (Node node in _nodes)
                node.Remove();
            _nodes.Clear();
        }

        public IEnumerator<Node> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
