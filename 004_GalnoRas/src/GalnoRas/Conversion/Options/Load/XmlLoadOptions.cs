using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// The load options that can be used to convert XML document into a different format.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class XmlLoadOptions : WebLoadOptions
    {
        /// <summary>
        /// Backing fields for the properties below. Each setter stores the value as given, null
        /// included.
        /// </summary>
        private Func<Stream> xslFoFactory;
        private Func<Stream> xsltFactory;
        private bool useAsDataSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlLoadOptions"/> class.
        /// </summary>
        public XmlLoadOptions()
        {
            // The format is fixed to Xml here. The public Format below has no setter.
            SetFormat(WebFileType.Xml);
        }

        /// <summary>
        /// Gets the input document format.
        /// </summary>
        /// <value>
        /// The input format.
        /// </value>
        public new WebFileType Format
        {
            // Hides the base property with a getter only. Code holding an XmlLoadOptions reference
            // cannot change the format.
            get { return base.Format; }
        }

        /// <summary>
        /// Private, and only the constructor calls it.
        /// </summary>
        private void SetFormat(WebFileType format)
        {
            base.Format = format;
        }

        /// <summary>
        /// Gets or sets xsl:fo factory.
        /// </summary>
        public Func<Stream> XslFoFactory
        {
            get => xslFoFactory;
            set => xslFoFactory = value;
        }

        /// <summary>
        /// Gets or sets xslt factory.
        /// </summary>
        public Func<Stream> XsltFactory
        {
            get => xsltFactory;
            set => xsltFactory = value;
        }

        /// <summary>
        /// Gets or sets a value
        /// indicating whether to use as Data Source for Mail Merge Recipients Load Options.
        /// </summary>
        public bool UseAsDataSource
        {
            get => useAsDataSource;
            set => useAsDataSource = value;
        }

        /// <summary>
        /// Gets all the properties of the options.
        /// </summary>
        /// <returns>The components of the equality implementation.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Base components come first and UseAsDataSource last. XslFoFactory and XsltFactory
            // are never yielded, so instances differing only in those factories compare equal.
            foreach (var item in base.GetEqualityComponents())
            {
                yield return item;
            }
            yield return UseAsDataSource;
        }
    }
}
