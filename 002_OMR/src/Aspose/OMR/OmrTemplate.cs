/*
 * Converts a template's pages to and from an XML document. Load parses the XML, checks the root
 * name and version string, passes older listed versions through XmlCompatibility, then rebuilds
 * each page from its size attributes, an optional base64 PNG sheet image and an elements list.
 * Each element's tag is its type's full name, which is turned back into an object by reflection
 * with (name, position, size) before its filter parameter lists are restored. Save writes the same
 * layout, so the private Create* and Read* helpers must stay mirror images of each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml;
using Aspose.OMR.Elements;

namespace Aspose.OMR
{
    /// <summary>
    /// Represents the configuration of the <see cref="OmrEngine"/> including all questions and answers to process.
    /// </summary>
    public partial class OmrTemplate
    {
        /// <summary>
        /// Save writes this as the root version attribute. Load compares the attribute to its
        /// invariant text "3"; any other string must appear in FormatVersions or loading fails.
        /// </summary>
        private const int CurrentFormatVersion = 3;

        private readonly OmrPagesCollection pages;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="OmrTemplate"/> class.
        /// </summary>
        public OmrTemplate()
        {
            // The collection starts empty and gets one blank page, so a new template always has
            // exactly one page; Load clears that page before adding the parsed ones.
            this.pages = new OmrPagesCollection(new OmrPage[0]);
            this.pages.Add(new OmrPage());
        }

        /// <summary>
        /// Gets the OMR document pages to be used by the OMR engine.
        /// </summary>
        public OmrPagesCollection Pages => this.pages;

        /// <summary>
        /// Reads the template from a file previously saved with <see cref="OmrTemplate.Save(string)"/>
        /// </summary>
        /// <param name="fileName">The name of the template file</param>
        /// <exception cref="ArgumentNullException">The <paramref name="fileName"/> is a null reference.</exception>
        /// <exception cref="FormatException">The template file is invalid.</exception>
        public static OmrTemplate Load(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            // The file stream is disposed once Load(stream) returns, which is fine because
            // XmlDocument.Load has already read the whole document into memory.
            using (var stream = File.OpenRead(fileName))
            {
                return Load(stream);
            }
        }

        /// <summary>
        /// Reads the template from a <see cref="Stream"/> previously saved with <see cref="OmrTemplate.Save(Stream)"/>
        /// </summary>
        /// <param name="stream">The template <see cref="Stream"/>.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="stream"/> is a null reference.</exception>
        /// <exception cref="FormatException">The template is invalid.</exception>
        public static OmrTemplate Load(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            var doc = new XmlDocument();
            // With no resolver, the loader does not fetch external resources, such as DTDs or
            // entities, that the document refers to.
            doc.XmlResolver = null;
            try
            {
                doc.Load(stream);
            }
            catch (XmlException ex)
            {
                // Only XmlException is wrapped; I/O errors from the stream propagate unchanged.
                throw new FormatException("The template file format is invalid.", ex);
            }

            var root = doc.DocumentElement;
            if (root == null || root.Name != XmlNames.Root)
            {
                throw new FormatException("Unexpected root element name.");
            }

            var version = root.GetAttribute(XmlNames.Version);
            // This is a plain string comparison: "3" matches, but "3.0" does not and goes on to
            // the compatibility list check.
            if (version != CurrentFormatVersion.ToString(CultureInfo.InvariantCulture))
            {
                if (XmlCompatibility.FormatVersions.Contains(version))
                {
                    // Nothing is returned, so the parsing below reads whatever the root element
                    // holds after the transformations have run on it.
                    XmlCompatibility.ApplyTransformations(root, version);
                }
                else
                {
                    // This is NotSupportedException rather than FormatException, so callers that
                    // only catch FormatException will not catch it.
                    throw new NotSupportedException("The file format version is NOT supported.");
                }
            }

            var template = new OmrTemplate();
            // Without this, the constructor's blank page would sit in front of the loaded pages
            // and shift every page index by one.
            template.Pages.Clear();

            bool pagesNodeFound = false;
            foreach (XmlNode pagesNode in root.ChildNodes)
            {
                // Every root child is checked, including comment nodes, whose Name is "#comment",
                // so a comment directly under the root also fails here.
                if (pagesNode.Name != XmlNames.Pages)
                {
                    throw new FormatException("Pages element expected.");
                }

                // The flag is set only after the first pages node is processed, so a second one is
                // rejected here.
                if (pagesNodeFound)
                {
                    throw new FormatException("Only one pages xml node is expected");
                }

                // Pages are added in document order; the index attribute that Save writes is never
                // read back.
                foreach (XmlNode pageNode in pagesNode.ChildNodes)
                {
                    var page = new OmrPage();

                    bool isElemsDone = false;
                    bool isImageDone = false;

                    // Attributes are read before any child node, so the width and height check for
                    // elements below sees the parsed values.
                    ReadPageAttributes(pageNode, page);

                    foreach (XmlNode pageItemNode in pageNode.ChildNodes)
                    {
                        if (pageItemNode.Name == XmlNames.SheetImage)
                        {
                            if (isImageDone)
                            {
                                throw new FormatException("Sheet image has already been set");
                            }

                            // Invalid base64 makes Convert.FromBase64String throw FormatException,
                            // and bad image bytes fail inside OmrImage.Load.
                            page.SheetImage = DecodeImage(pageItemNode.InnerText);

                            isImageDone = true;
                        }
                        else if (pageItemNode.Name == XmlNames.Elements)
                        {
                            if (isElemsDone)
                            {
                                throw new FormatException("Elements have already been read");
                            }

                            // Missing size attributes leave 0.0 from ReadPageAttributes, so a page
                            // with elements but no size fails here, while a page with only an
                            // image, or nothing at all, may have zero size.
                            if (!(page.Height > 0.0) || !(page.Width > 0.0))
                            {
                                throw new FormatException("Page width and/or height must be set in page");
                            }

                            // The sheet image and elements may come in either order; child nodes
                            // with any other name are skipped without error.
                            ReadElements(pageItemNode, page.Elements);

                            isElemsDone = true;
                        }
                        // else just ignore the node
                    }

                    template.Pages.Add(page);
                }

                pagesNodeFound = true;
            }

            // An empty root element reaches this point with the flag still false.
            if (!pagesNodeFound)
            {
                throw new FormatException("PagesXml node is mandatory.");
            }

            return template;
        }

        /// <summary>
        /// Saves the template file to a file
        /// </summary>
        /// <param name="fileName">The name of the file to save the template to</param>
        /// <exception cref="ArgumentNullException">The <paramref name="fileName"/> is a null reference.</exception>
        public void Save(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            // FileMode.Create truncates an existing file before writing.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Save(stream);
            }
        }

        /// <summary>
        /// Saves the template to a <see cref="Stream"/>
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to save the template to</param>
        /// <exception cref="ArgumentNullException">The <paramref name="stream"/> is a null reference.</exception>
        public void Save(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            var doc = new XmlDocument();

            var xmlRoot = doc.CreateElement(XmlNames.Root);
            xmlRoot.SetAttribute(XmlNames.Version, CurrentFormatVersion.ToString(CultureInfo.InvariantCulture));
            doc.AppendChild(xmlRoot);

            var xmlPagesNode = doc.CreateElement(XmlNames.Pages);
            for (int i = 0, ilen = this.Pages.Count; i < ilen; i++)
            {
                var xmlPageNode = doc.CreateElement(XmlNames.Page);
                xmlPageNode.SetAttribute(
                    XmlNames.PageIndex, 
                    i.ToString(CultureInfo.InvariantCulture));

                var page = this.Pages[i];
                // The elements node is only emitted when there are elements, and it comes before
                // the sheet image; Load accepts either order.
                if (page.Elements.Count > 0)
                {
                    var xmlElemsNode = CreateElementsXmlNode(doc, page.Elements);
                    xmlPageNode.AppendChild(xmlElemsNode);
                }
                if (page.SheetImage != null)
                {
                    var encodedImage = EncodeImage(page.SheetImage);
                    var xmlDocImageNode = doc.CreateElement(XmlNames.SheetImage);
                    var xmlDocImageNodeTxt = doc.CreateTextNode(encodedImage);
                    xmlDocImageNode.AppendChild(xmlDocImageNodeTxt);
                    xmlPageNode.AppendChild(xmlDocImageNode);
                }
                // Width and height are written only for pages with content. An empty page is saved
                // as just its index and reloads with width and height 0.
                if (page.Elements.Count > 0 || page.SheetImage != null)
                {
                    xmlPageNode.SetAttribute(
                        XmlNames.Width,
                        page.Width.ToString(CultureInfo.InvariantCulture));
                    xmlPageNode.SetAttribute(
                        XmlNames.Height,
                        page.Height.ToString(CultureInfo.InvariantCulture));
                }

                xmlPagesNode.AppendChild(xmlPageNode);
            }
            xmlRoot.AppendChild(xmlPagesNode);

            doc.Save(stream);
        }

        private static XmlElement CreateElementsXmlNode(XmlDocument doc, OmrElementsCollection elements)
        {
            var xmlElementsNode = doc.CreateElement(XmlNames.Elements);
            foreach (BasicElement item in elements)
            {
                var xmlItemNode = CreateElementXmlNode(doc, item);

                xmlElementsNode.AppendChild(xmlItemNode);
            }

            return xmlElementsNode;
        }

        private static XmlElement CreateElementXmlNode(XmlDocument doc, BasicElement item)
        {
            var type = item.GetType();
            // FullName is null for types such as generic type parameters, which could not be
            // written as a tag name.
            if (type.FullName == null)
            {
                throw new InvalidOperationException("Template file has encountered an unknown template item.");
            }

            // The tag is the namespace-qualified name without an assembly part, and ReadElements
            // hands it to Type.GetType, so it only resolves for types that Type.GetType can find
            // without an assembly name.
            var xmlItemNode = doc.CreateElement(type.FullName);
            var culture = CultureInfo.InvariantCulture;
            var p = item.Position;
            var s = item.Size;
            xmlItemNode.SetAttribute(XmlNames.ElementName, item.Name);
            // Invariant culture makes 1.5 serialize as "1.5" in any locale, matching the invariant
            // float.Parse in ReadElements.
            xmlItemNode.SetAttribute(XmlNames.ElementXPos, p.X.ToString(culture));
            xmlItemNode.SetAttribute(XmlNames.ElementYPos, p.Y.ToString(culture));
            xmlItemNode.SetAttribute(XmlNames.Width, s.Width.ToString(culture));
            xmlItemNode.SetAttribute(XmlNames.Height, s.Height.ToString(culture));

            foreach (var filter in item.GetFilters())
            {
                CreateFilterXmlNode(doc, item, filter, xmlItemNode);
            }

            return xmlItemNode;
        }

        private static void CreateFilterXmlNode(
            XmlDocument doc, 
            BasicElement item, 
            IAssociatedFilter filter, 
            XmlElement xmlItemNode)
        {
            // Filters with no parameter groups produce no list node; ReadFilter treats a missing
            // list node as nothing to set.
            var collection = item.GetFilterParameterCollection(filter);
            if (collection.Count == 0)
            {
                return;
            }

            var element = doc.CreateElement(filter.GetElementFilterListName());
            foreach (StringDictionary paramGroup in collection)
            {
                var filterElem = doc.CreateElement(filter.GetElementFilterName());

                // StringDictionary stores keys in lower case, so attribute names come out
                // lower-cased. The key equal to XmlNames.Value becomes the node text instead of an
                // attribute, and ReadFilter puts InnerText back under that key.
                foreach (string key in paramGroup.Keys)
                {
                    if (key != XmlNames.Value)
                    {
                        filterElem.SetAttribute(key, paramGroup[key]);
                    }
                    else
                    {
                        var filterTxt = doc.CreateTextNode(paramGroup[XmlNames.Value]);
                        filterElem.AppendChild(filterTxt);
                    }
                }

                element.AppendChild(filterElem);
            }

            xmlItemNode.AppendChild(element);
        }

        private static void ReadElements(XmlNode elementsNode, OmrElementsCollection elements)
        {
            foreach (XmlNode node in elementsNode.ChildNodes)
            {
                // Comment nodes inside the elements node are also rejected here, since they are
                // not XmlElement instances.
                var elem = node as XmlElement;
                if (elem == null)
                {
                    throw new FormatException("Only XML elements are handled.");
                }

                var typeName = node.Name;
                var name = elem.GetAttribute(XmlNames.ElementName);
                var locStr = elem.GetAttribute(XmlNames.ElementXPos);
                var locYStr = elem.GetAttribute(XmlNames.ElementYPos);
                var sizeStr = elem.GetAttribute(XmlNames.Width);
                var sizeYStr = elem.GetAttribute(XmlNames.Height);

                // Only the name is checked up front. A missing position or size attribute gives an
                // empty string, and float.Parse then throws FormatException, which is converted
                // below.
                if (String.IsNullOrEmpty(name))
                {
                    throw new FormatException("Element name cannot be null or empty.");
                }

                BasicElement elemToAdd = null;
                try
                {
                    var loc = new PointF(
                        float.Parse(locStr, CultureInfo.InvariantCulture), 
                        float.Parse(locYStr, CultureInfo.InvariantCulture));
                    var size = new SizeF(
                        float.Parse(sizeStr, CultureInfo.InvariantCulture), 
                        float.Parse(sizeYStr, CultureInfo.InvariantCulture));
                    // Type.GetType returns null for an unknown name instead of throwing, and the
                    // BasicElement check turns away unrelated types; both leave elemToAdd null,
                    // which is rejected after the try block.
                    var typeToInstantiate = Type.GetType(typeName);
                    if (typeToInstantiate != null && typeof(BasicElement).IsAssignableFrom(typeToInstantiate))
                    {
                        // The type needs a constructor taking (string, PointF, SizeF). If it has
                        // none, Activator throws MissingMethodException, a MemberAccessException,
                        // which the catch below maps to FormatException.
                        elemToAdd =
                            Activator.CreateInstance(typeToInstantiate, new object[] { name, loc, size }) as
                                BasicElement;
                    }
                }
                catch (Exception ex)
                {
                    if (ex is TypeLoadException || ex is FileNotFoundException || ex is FileLoadException ||
                        ex is BadImageFormatException || ex is NotSupportedException ||
                        ex is System.Reflection.TargetInvocationException ||
                        ex is MethodAccessException || ex is MemberAccessException)
                    {
                        throw new FormatException(
                            "The Aspose.OMR type to add to the page cannot be found or instantiated", ex);
                    }

                    if (ex is FormatException || ex is OverflowException)
                    {
                        // Unlike the type failure above, this drops the original exception instead
                        // of keeping it as the inner exception.
                        throw new FormatException("The element format is invalid.");
                    }

                    // Any other exception is rethrown unchanged, keeping its stack trace.
                    throw;
                }

                if (elemToAdd == null)
                {
                    throw new FormatException(
                        "The Aspose.OMR type to add to the page cannot be found or instantiated");
                }

                // Filters are asked for after construction, so each element type decides which
                // filter lists are read from its node.
                foreach (var filter in elemToAdd.GetFilters())
                {
                    ReadFilter(elem, filter, elemToAdd);
                }

                elements.Add(elemToAdd);
            }
        }

        private static void ReadFilter(XmlElement elem, IAssociatedFilter filter, BasicElement elemToAdd)
        {
            // GetElementsByTagName searches all descendants, not just direct children, so a
            // matching node nested anywhere under the element counts toward the single-occurrence
            // rule.
            var filterListNode = elem.GetElementsByTagName(filter.GetElementFilterListName());
            if (filterListNode.Count == 0)
            {
                return;
            }

            if (filterListNode.Count > 1)
            {
                throw new FormatException(
                    "Only one '" + filter.GetElementFilterListName() + "' node is expected to occur in a page item");
            }

            var parameterCollection = new List<StringDictionary>();
            foreach (XmlNode childNode in filterListNode[0].ChildNodes)
            {
                var filterNode = childNode as XmlElement;
                // Comments and children with any other name are rejected; the message mentions
                // threshold filters whatever the actual filter is.
                if (filterNode == null || filterNode.Name != filter.GetElementFilterName())
                {
                    throw new FormatException(
                        "Threshold filter list child node must be of type 'AsposefilterNode'.");
                }

                var dict = new StringDictionary();
                foreach (XmlAttribute attr in filterNode.Attributes)
                {
                    // StringDictionary keys are case-insensitive, so two attributes differing only
                    // in case, or an attribute whose name matches XmlNames.Value when the text is
                    // added next, make Add throw ArgumentException.
                    dict.Add(attr.Name, attr.Value);
                }

                dict.Add(XmlNames.Value, filterNode.InnerText);

                parameterCollection.Add(dict);
            }

            elemToAdd.SetFilterParameterCollection(filter, parameterCollection);
        }

        private static void ReadPageAttributes(XmlNode pageNode, OmrPage page)
        {
            var xmlPageNode = pageNode as XmlElement;
            if (xmlPageNode == null)
            {
                throw new FormatException("Page is not an XML element");
            }

            var widthStr = xmlPageNode.GetAttribute(XmlNames.Width);
            var heightStr = xmlPageNode.GetAttribute(XmlNames.Height);

            // An absent or empty attribute leaves 0.0. Only a present value that fails to parse
            // triggers the exception below.
            var adsSuccess = true;
            double width = 0.0;
            double height = 0.0;
            if (!String.IsNullOrEmpty(widthStr))
            {
                // AllowDecimalPoint alone permits no sign, exponent or thousands separator. For
                // example, "1700.5" parses, but "-5" and "1e3" fail, so negative sizes are
                // reported here rather than by the OmrPage setters.
                adsSuccess &= double.TryParse(
                    widthStr, 
                    NumberStyles.AllowDecimalPoint, 
                    CultureInfo.InvariantCulture, 
                    out width);
            }
            if (!String.IsNullOrEmpty(heightStr))
            {
                adsSuccess &= double.TryParse(
                    heightStr, 
                    NumberStyles.AllowDecimalPoint, 
                    CultureInfo.InvariantCulture, 
                    out height);
            }
            if (!adsSuccess)
            {
                throw new FormatException("Page width and height attribute  must be a number.");
            }

            page.Width = width;
            page.Height = height;
        }

        private static string EncodeImage(OmrImage image)
        {
            using (var bitmap = image.AsBitmap())
            {
                using (var memoryStream = new MemoryStream())
                {
                    var stream = memoryStream;

                    // PNG is lossless, so the pixel bytes survive a Save/Load round trip through
                    // DecodeImage.
                    bitmap.Save(stream, ImageFormat.Png);

                    var arr = Convert.ToBase64String(stream.ToArray());

                    return arr;
                }
            }
        }

        private static OmrImage DecodeImage(string image)
        {
            var imageArr = Convert.FromBase64String(image);
            // Disposing the stream after loading is fine because OmrImage.Load copies the pixels
            // into its own buffer before returning.
            using (var stream = new MemoryStream(imageArr))
            {
                var img = OmrImage.Load(stream);
                return img;
            }
        }

        private static partial class XmlCompatibility
        {
            /// <summary>
            /// These are the older version strings accepted for transformation; the current version
            /// is matched directly in Load and is not listed here.
            /// </summary>
            public static readonly IList<string> FormatVersions = new[] { "1.0", "1.3" };
        }
    }
}
