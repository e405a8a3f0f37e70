using System;
using System.IO;
using System.Xml;

namespace ZenviNor
{
    /// <summary>
    /// The XmlConfigNode class.
    /// Implements <see cref="XmlSerializerBase" />
    /// Implements <see cref="IWritableSource" />
    /// Implements <see cref="IEntityVisitor3" />
    /// Implements <see cref="ArchiveWriter2" />
    /// Implements <see cref="IVisitor2" />
    /// </summary>
    /// <seealso cref="XmlSerializerBase" />
    /// <seealso cref="IWritableSource" />
    /// <seealso cref="IEntityVisitor3" />
    /// <seealso cref="ArchiveWriter2" />
    /// <seealso cref="IVisitor2" />
    internal sealed class XmlConfigNode: XmlSerializerBase, IWritableSource, IEntityVisitor3, ArchiveWriter2, IVisitor2
    {
        /// <summary>
        /// Default names used for the stream, item elements and the single attribute; only the
        /// element name can be replaced, through the constructor.
        /// </summary>
        private string elementName = ResourceStrings2.GetString(-923388232);
        private string itemName = ResourceStrings2.GetString(-923388314);
        private string attributeName = ResourceStrings2.GetString(-923391387);

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlConfigNode"/> class.
        /// </summary>
        /// <param name="a">A.</param>
        /// <param name="b">B.</param>
        internal XmlConfigNode(string a, IStreamStore b)
            : base(ResourceStrings2.GetString(-923388290), string.Empty, ResourceStrings2.GetString(-923388334), b)
        {
            // A null or empty argument keeps the default stream name rather than clearing it.
            if (!string.IsNullOrEmpty(a))
                elementName = a;
        }

        /// <summary>
        /// Gets the name of the stream that holds the document.
        /// </summary>
        public string GetElementName()
        {
            XmlConfigNode this_ = this;
            return this_.elementName;
        }

        private XmlElement rootElement;

        /// <summary>
        /// Gets the root element of the document.
        /// </summary>
        internal XmlElement GetRootElement3()
        {
            var this_ = this;
            return this_.rootElement;
        }

        /// <summary>
        /// Sets the root element of the document.
        /// </summary>
        /// <param name="a">The System.Xml.XmlElement.</param>
        private void SetRootElement(XmlElement a)
        {
            rootElement = a;
        }

        private XmlElement childElement;

        /// <summary>
        /// Gets the element that new item elements are appended to.
        /// </summary>
        internal XmlElement GetChildElement()
        {
            var this_ = this;
            return this_.childElement;
        }

        /// <summary>
        /// Sets the element that new item elements are appended to.
        /// </summary>
        /// <param name="a">The System.Xml.XmlElement.</param>
        private void SetChildElement(XmlElement a)
        {
            childElement = a;
        }

        /// <summary>
        /// Creates a new item element, appends it to the child element
        /// and makes it the current element.
        /// </summary>
        public void AddItem(IPropertyHandler a)
        {
            // Items can only be added after the root has been created, since the child element is
            // first set when the root is built.
            if (GetChildElement() == null)
                throw new Exception(ResourceStrings2.GetString(-923389662));

            var subElement = GetDocument().CreateElement
                (prefix: GetPrefix(),
                localName: itemName, ns: GetNamespaceUri());
            GetChildElement().AppendChild(subElement);

            // Later attribute writes land on this new item element, so call order decides which
            // element gets each attribute.
            SetCurrentElement(subElement);
        }

        /// <summary>
        /// Adds the attribute value to the current element.
        /// </summary>
        /// <param name="a">A.</param>
        public void AddItem(IKeyed a)
        {
            if (GetCurrentElement() == null || a == null)
                throw new Exception(ResourceStrings2.GetString(-923386701));

            // An empty or null title writes no attribute at all; reading back then yields whatever
            // GetAttributeValue returns for a missing attribute.
            if (string.IsNullOrEmpty(a.GetTitle()))
                return;

            GetCurrentElement().SetAttribute(attributeName, a.GetTitle());
        }

        /// <summary>
        /// Creates the document root in the DOM tree.
        /// </summary>
        /// <param name="a">A.</param>
        public void AddItem(EntryNode a)
        {
            if (a == null)
                throw new Exception(ResourceStrings2.GetString(-923386457));

            // Each call starts a fresh document, discarding any tree built earlier on this
            // instance.
            SetDocument(new XmlDocument());
            SetRootElement(GetDocument().CreateElement(prefix: GetPrefix(), localName: GetName7(), ns: GetNamespaceUri()));
            SetCurrentElement(GetRootElement3());

            // Until a list element is added, items are appended straight under the root.
            SetChildElement(GetRootElement3());

            // The root is appended last, after current and child references point at it; the
            // document has exactly one root.
            GetDocument().AppendChild(GetRootElement3());
        }

        /// <summary>
        /// Appends a new item element to the root element.
        /// </summary>
        public void AddItem(IStringItemList a)
        {
            if (GetRootElement3() == null)
                throw new Exception(ResourceStrings2.GetString(-923389248));

            // Each call makes a new container element, so items added afterwards go to the newest
            // one only.
            SetChildElement(GetDocument().CreateElement
                   (prefix: GetPrefix(),
                    localName: itemName,
                    ns: GetNamespaceUri()));

            GetRootElement3().AppendChild(GetChildElement());
        }

        /// <summary>
        /// Creates the memory stream based on the document.
        /// </summary>
        public Stream OpenStream()
        {
            // Returns null instead of an empty stream when nothing has been built yet.
            if (GetDocument() == null)
                return null;

            MemoryStream xmlMemStream = new MemoryStream();
            GetDocument().Save(xmlMemStream);
            xmlMemStream.Flush();
            // Rewound so the caller reads the saved XML from the start; the caller owns the
            // returned stream.
            xmlMemStream.Position = 0;
            return xmlMemStream;
        }

        /// <summary>
        /// Loads the document root.
        /// </summary>
        public bool Visit(EntryNode a)
        {
            // Every failure path returns false rather than throwing, so callers must check the
            // result.
            if (a == null)
                return false;

            if (GetContext() == null)
                return false;

            try
            {
                a.SetStream(GetContext().GetStream(elementName));

                if (a.GetStream() == null)
                    return false;

                XmlDocument document = new XmlDocument();
                // Clearing the resolver stops the loader from fetching external DTDs or entities
                // while parsing.
                document.XmlResolver = null;
                document.Load(a.GetStream());

                SetRootElement(document.DocumentElement);
                if (GetRootElement3() == null)
                    return false;

                // Prefix, name and namespace are taken from the loaded root so a later save writes
                // the same root identity.
                SetPrefix(GetRootElement3().Prefix);
                SetName(GetRootElement3().LocalName);
                SetNamespaceUri(GetRootElement3().NamespaceURI);

                SetCurrentElement(GetRootElement3());
            }
            catch
            {
                // Any exception during reading or parsing is reported as a plain false.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Traverses the item elements below the root element.
        /// </summary>
        public bool Visit(IStringItemList a)
        {
            if (a == null)
                return false;

            if (GetRootElement3() == null)
                return false;

            // The cast in foreach throws if a child node is not an element, such as text or a
            // comment; that exception is not caught here.
            foreach (XmlElement childNode in GetRootElement3().ChildNodes)
            {
                // Elements with other names are skipped, not treated as errors.
                if (childNode.LocalName != itemName)
                    continue;

                SetCurrentElement(childNode);

                IPropertyHandler handler = a.Pop();
                handler.Register((ArchiveWriter2)this);

                // A handler that reports itself active stops the traversal with false, leaving
                // earlier handlers already added.
                if (handler.IsActive() == true)
                    return false;

                a.Add(handler);
            }

            // A root with no matching item elements counts as failure.
            return a.Count > 0;
        }

        /// <summary>
        /// Loads the attribute value of the current element.
        /// </summary>
        public bool Visit(IKeyed a)
        {
            if (a == null || GetCurrentElement() == null)
                return false;

            // The title is always overwritten, even when the attribute is absent.
            a.SetTitle(GetAttributeValue(GetCurrentElement(), attributeName));
            return true;
        }

        /// <summary>
        /// Does nothing for named elements.
        /// </summary>
        /// <param name="a">A.</param>
        public override void Visit35(INamedElement a)
        {
        }

        /// <summary>
        /// Accepts named elements without reading them.
        /// </summary>
        /// <param name="a">A.</param>
        public override bool Visit(INamedElement a)
        {
            return true;
        }
    }

}
