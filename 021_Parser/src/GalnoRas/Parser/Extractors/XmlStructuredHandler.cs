namespace GalnoRas.Parser.Extractors
{
    using System;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Represents a handler to process structured content and convert it to the XmlReader.
    /// </summary>
    public class XmlStructuredHandler : StructuredHandler, IDisposable
    {
        private Stream stream;
        private XmlWriter writer;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlStructuredHandler"/> class.
        /// </summary>
        public XmlStructuredHandler()
        {           
            this.stream = new MemoryStream();
            this.writer = XmlWriter.Create(this.stream);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="XmlStructuredHandler"/> is disposed.
        /// </summary>
        /// <value><c>true</c> if disposed; otherwise, <c>false</c>.</value>
        public bool IsDisposed
        {
            get { return this.writer == null; }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Creates the XML reader.
        /// </summary>
        /// <returns>True XmlReader object.</returns>
        /// <exception cref="ObjectDisposedException"></exception>
        public XmlReader CreateXmlReader()
        {
            if (this.writer == null)
            {
                throw new ObjectDisposedException(null);
            }

            this.writer.Flush();
            this.stream.Position = 0;

            return XmlReader.Create(this.stream);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="isDisposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (this.writer != null)
            {
                this.writer.Close();
                this.writer = null;
            }

            if (this.stream != null)
            {
                this.stream.Dispose();
                this.stream = null;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:StartElement" /> event. Same as <see cref="OnStartElement(StructuredElementProperties)" /> but <paramref name="properties" /> are passed explicitly as a method parameter.
        /// </summary>
        /// <param name="properties">Properties describing structured element.</param>
        protected override void OnStartElement(StructuredElementProperties properties)
        {
            HyperlinkProperties hyperlinkProperties;

            base.OnStartElement(properties);

            if (properties.SkipElement)
            {
                return;
            }

            this.writer.WriteStartElement(GetTagName(properties));

            if ((hyperlinkProperties = properties as HyperlinkProperties) != null)
            {
                this.writer.WriteAttributeString("href", hyperlinkProperties.Link);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:EndElement" /> event. Same as <see cref="OnEndElement()" /> but no additional parameters are passed.
        /// </summary>
        protected override void OnEndElement()
        {
            base.OnEndElement();
            this.writer.WriteEndElement();
        }

        /// <summary>
        /// Raises the <see cref="E:Text" /> event. Same as <see cref="OnText(string)" /> but <paramref name="properties" /> are passed explicitly as a method parameter.
        /// </summary>
        /// <param name="properties">Properties describing a text fragment.</param>
        /// <param name="value">Text content.</param>
        protected override void OnText(TextProperties properties, string value)
        {
            base.OnText(properties, value);

            if (properties.IsEmphasized)
            {
                this.writer.WriteStartElement("em");
            }

            this.writer.WriteValue(value);

            if (properties.IsEmphasized)
            {
                this.writer.WriteEndElement();
            }
        }

        private static string GetTagName(StructuredElementProperties properties)
        {
            return GetSimpleTagName(properties)
                   ?? GetHeadingTagName(properties)
                   ?? GetListTagName(properties)
                   ?? GetTableTagName(properties)
                   ?? throw new InvalidOperationException("Tag name was not defined.");
        }

        private static string GetSimpleTagName(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                case StructuredElementType.Document:
                    return "html";
                case StructuredElementType.Page:
                    return "div";
                case StructuredElementType.Hyperlink:
                    return "a";
            }

            return null;
        }

        private static string GetHeadingTagName(StructuredElementProperties properties)
        {
            if (properties.ElementType != StructuredElementType.Paragraph)
            {
                return null;
            }

            ParagraphProperties paragraphProperties = (ParagraphProperties)properties;

            const int lowest = 2;
            int style = (int)paragraphProperties.Style;
            const int highest = 7;

            if (style < lowest || style > highest)
            {
                return "p";
            }

            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "h{0}", (style - lowest) + 1);
        }

        private static string GetListTagName(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                case StructuredElementType.List:
                    return (properties as ListProperties).ListType == ListType.Ordered ? "ol" : "ul";
                case StructuredElementType.ListItem:
                    return "li";
            }

            return null;
        }

        private static string GetTableTagName(StructuredElementProperties properties)
        {
            switch (properties.ElementType)
            {
                case StructuredElementType.Table:
                    return "table";
                case StructuredElementType.TableRow:
                    return "tr";
                case StructuredElementType.TableCell:
                    return "td";
            }

            return null;
        }
    }
}
