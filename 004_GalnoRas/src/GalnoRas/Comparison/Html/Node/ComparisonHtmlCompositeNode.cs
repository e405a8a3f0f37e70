/*
 * Wraps an Aspose HTML DOM node for comparison and mirrors its subtree as a tree of wrappers. The
 * constructor copies the element's attributes and eagerly builds the child list, so wrapping one
 * node wraps its whole subtree. Each child goes through a chain of NodeFactory methods that pick a
 * subclass by tag name and set Parent to this node. Comparison state such as Type, StyleChanged,
 * OldContainer and IndexOfNode lives only on the wrapper, while AppendChild, InsertBefore and Text
 * act on the underlying DOM.
 */
using Aspose.Html.Collections;
using GalnoRas.Comparison.Html.Contracts.Style;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Comparison.Html.Node
{
    internal partial class ComparisonHtmlCompositeNode : IComparisonContainer, IComparisonNode, IEnumerable
    {
        /// <summary>
        /// The wrapped DOM node. Any edit made through it does not refresh ChildsList or
        /// Attributes, which are snapshots taken in the constructor.
        /// </summary>
        protected readonly Aspose.Html.Dom.Node Node;

        internal ComparisonHtmlCompositeNode(Aspose.Html.Dom.Node node)
        {
            this.Node = node;
            // The child list is built before SetAttributes and in every construction. The null
            // checks in GetEnumerator and GetChildNodes therefore only fire if ChildsList is later
            // set to null.
            ChildsList = GetChildNodesInternal();
            SetAttributes();
        }

        public int IndexOfNode { get { return this.indexOfNode; } set { this.indexOfNode = value; } }
        public string StatusForUpdate { get { return this.statusForUpdateField; } set { this.statusForUpdateField = value; } }
        public IComparisonContainer OldContainer
        {
            get { return this.OldContainerField; }
            set { this.OldContainerField = value; }
        }

        public string NodeName
        {
            get { return this.Node.NodeName; }
        }
        public IComparisonContainer Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        public List<IComparisonContainer> ChildsList
        {
            get
            {
                return this.childsList;
            }
            set
            {
                this.childsList = value;
            }
        }

        public ChangeType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public List<KeyValuePair<string, string>> Attributes
        {
            get
            {
                return attributes;
            }
            set
            {
                attributes = value;
            }
        }

        public StyleChangeInfo[] StyleChanged
        {
            get { return this.styleChangedField; }
            set { this.styleChangedField = value; }
        }

        /// <summary>
        /// Getting it returns the concatenated text of all descendants. Setting it replaces the DOM
        /// children with one text node, and ChildsList keeps its old wrappers.
        /// </summary>
        public virtual string Text
        {
            get
            {
                return Node.TextContent;
            }
            set
            {
                Node.TextContent = value;
            }
        }
        public int Count
        {
            get
            {
                if (ChildsList != null)
                {
                    return ChildsList.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// The wrapper is created lazily on first read. Setting null clears it, so the next read
        /// builds a fresh CssStyleWrapper over the same node.
        /// </summary>
        public IComparisonStyle Style
        {
            get
            {
                if (this._style == null)
                {
                    this._style = new CssStyleWrapper(this.Node);
                }
                return _style;
            }
            set
            {
                if (value != null)
                {
                    this._style = value;
                }
                else
                {
                    this._style = null;
                }
            }
        }

        #region Implementation

        public virtual object GetAsposeObject()
        {
            return this.Node;
        }
        /// <summary>
        /// The node must be an Element; for a text or comment node the as-cast yields null and the
        /// property access throws NullReferenceException.
        /// </summary>
        public Aspose.Html.Collections.NamedNodeMap GetObviNorttributes()
        {
            return (this.Node as Aspose.Html.Dom.Element).Attributes;
        }
        /// <summary>
        /// This rebuild uses GetEnumeratorInternal, which makes plain base wrappers with no Parent,
        /// unlike the factory-typed children made by GetChildNodes.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (ChildsList == null)
            {
                ChildsList = GetEnumeratorInternal();
            }
            return ChildsList.GetEnumerator();
        }

        private List<IComparisonContainer> GetEnumeratorInternal()
        {
            var returnList = new List<IComparisonContainer>();
            foreach (Aspose.Html.Dom.Node child in this.Node.ChildNodes)
            {
                returnList.Add(new ComparisonHtmlCompositeNode(child));
            }

            return returnList;
        }

        /// <summary>
        /// Returns a new array on each call, but the elements are the same wrapper instances that
        /// are held in ChildsList.
        /// </summary>
        public IComparisonContainer[] GetChildNodes()
        {
            if (ChildsList == null)
            {
                ChildsList = GetChildNodesInternal();
            }

            return ChildsList.ToArray();
        }

        private List<IComparisonContainer> GetChildNodesInternal()
        {
            var returnList = new List<IComparisonContainer>();
            foreach (Aspose.Html.Dom.Node child in this.Node.ChildNodes)
            {
                returnList.Add(NodeFactory(child));
            }

            return returnList;
        }

        /// <summary>
        /// Matching is on the exact, case-sensitive NodeName. For example, "H3" misses the cases
        /// here and in NodeFactory2, then becomes a HeadingElementNode in NodeFactory3. Text nodes
        /// ("#text") pass on through the whole chain.
        /// </summary>
        private ComparisonHtmlCompositeNode NodeFactory(Aspose.Html.Dom.Node childNode)
        {
            switch (childNode.NodeName)
            {
                case "P":
                    return new ParagraphNode(childNode as Aspose.Html.HTMLParagraphElement) { Parent = this };
                case "DIV":
                    return new DivElementNode(childNode as Aspose.Html.HTMLDivElement) { Parent = this };
                case "BODY":
                    return new BodyNode(childNode as Aspose.Html.HTMLBodyElement) { Parent = this };
                default:
                    break;
            }

            return NodeFactory2(childNode);
        }
        private ComparisonHtmlCompositeNode NodeFactory2(Aspose.Html.Dom.Node childNode)
        {
            switch (childNode.NodeName)
            {
                case "SPAN":
                    return new ComparisonHtmlSpanNode(childNode as Aspose.Html.HTMLElement) { Parent = this };
                case "HEAD":
                    return new HtmlHeadNode(childNode as Aspose.Html.HTMLHeadElement) { Parent = this };
                case "A":
                    return new ComparisonHtmlAnchorNode(childNode as Aspose.Html.HTMLAnchorElement) { Parent = this };
                default:
                    break;
            }

            return NodeFactory3(childNode);
        }
        private ComparisonHtmlCompositeNode NodeFactory3(Aspose.Html.Dom.Node childNode)
        {
            switch (childNode.NodeName)
            {
                case "H1":
                case "H2":
                case "H3":
                case "H4":
                case "H5":
                case "H6":
                    return new HeadingElementNode(childNode as Aspose.Html.HTMLHeadingElement) { Parent = this };
                default:
                    break;
            }

            return NodeFactory4(childNode);
        }

        /// <summary>
        /// The final stage handles table cells and images. Any other name gets the base wrapper,
        /// whose constructor recurses into that node's own children.
        /// </summary>
        private ComparisonHtmlCompositeNode NodeFactory5(Aspose.Html.Dom.Node childNode)
        {
            switch (childNode.NodeName)
            {
                case "TD":
                    return new ComparisonHtmlTableCellNode(childNode as Aspose.Html.HTMLTableCellElement) { Parent = this };
                case "IMG":
                    return new ImageNode(childNode as Aspose.Html.HTMLImageElement) { Parent = this };
                default:
                    break;
            }

            return new ComparisonHtmlCompositeNode(childNode) { Parent = this };
        }
        /// <summary>
        /// The argument must be a ComparisonHtmlCompositeNode, or the cast throws. Without clone,
        /// the DOM node itself is appended, which moves it out of any tree it was in. Neither this
        /// wrapper's ChildsList nor the argument's Parent is updated.
        /// </summary>
        public void AppendChild(IComparisonContainer node, bool clone)
        {
            Aspose.Html.Dom.Node node2 = (Aspose.Html.Dom.Node)((ComparisonHtmlCompositeNode)node).GetAsposeObject();
            if (clone)
            {
                node2 = node2.CloneNode(true);
            }
            this.Node.AppendChild(node2);
        }

        /// <summary>
        /// By DOM rules, refNode's node must be a child of this node.
        /// </summary>
        public void InsertBefore(IComparisonContainer newNode, IComparisonContainer refNode)
        {
            this.Node.InsertBefore((Aspose.Html.Dom.Node)newNode.GetAsposeObject(), (Aspose.Html.Dom.Node)refNode.GetAsposeObject());
        }
        /// <summary>
        /// Deep-copies the DOM but wraps it in the base type, so IndexOfNode, Type, StyleChanged
        /// and OldContainer start at their defaults. A call of Clone() with no arguments binds
        /// here, not to the optional-parameter overload.
        /// </summary>
        public IComparisonContainer Clone()
        {
            var node = new ComparisonHtmlCompositeNode(this.Node.CloneNode(true));

            return node;
        }
        /// <summary>
        /// Wraps the same DOM node, not a copy, through NodeFactory, so the result's Parent is this
        /// source wrapper. Only the comparison metadata is duplicated.
        /// </summary>
        public IComparisonContainer Clone(string nodeNameForUpdateClone = "for update test")
        {
            var clone = NodeFactory(this.Node);
            clone.IndexOfNode = this.IndexOfNode;
            if (this.StyleChanged != null)
            {
                // An empty array is not copied, so the clone keeps a null StyleChanged. The copy
                // is shallow, so the StyleChangeInfo elements are shared with the source.
                if (this.StyleChanged.Length != 0)
                {
                    clone.StyleChanged = (StyleChangeInfo[])this.StyleChanged.Clone();
                }
            }
            if (this.OldContainer != null)
            {
                clone.OldContainer = this.OldContainer.Clone();
            }
            if (this.Attributes != null)
            {
                // A new list is needed so that edits to one node's list don't show in the other.
                // The string pairs themselves are immutable.
                clone.Attributes = new List<KeyValuePair<string, string>>(this.Attributes);
            }
            clone.Type = this.Type;
            return clone;
        }

        private void SetAttributes()
        {
            // A non-element node ends up with an empty list, never null. For example, <a href="x"
            // class="y"> gives [("href","x"), ("class","y")] in NamedNodeMap index order.
            Attributes = new List<KeyValuePair<string, string>>();

            if ((this.Node as Aspose.Html.Dom.Element)?.Attributes != null)
            {
                for (int i = 0; i < (this.Node as Aspose.Html.Dom.Element).Attributes.Length; i++)
                {
                    Attributes.Add(new KeyValuePair<string, string>((this.Node as Aspose.Html.Dom.Element).Attributes[i].Name, (this.Node as Aspose.Html.Dom.Element).Attributes[i].Value));
                }
            }
        }

        #endregion


        #region Fields

        private int indexOfNode;

        private string statusForUpdateField;

        private IComparisonContainer OldContainerField;

        private IComparisonContainer parent;

        private List<IComparisonContainer> childsList;

        private GalnoRas.Comparison.Html.Contracts.Style.IComparisonStyle _style;

        private ChangeType type;

        private List<KeyValuePair<string, string>> attributes;

        private StyleChangeInfo[] styleChangedField;
        #endregion
    }
}
