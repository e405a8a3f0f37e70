namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents a XMP Paged-Text package.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpPagedTextPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpPagedTextPackage"/> class, with the "xmpTPg" prefix and the <see cref="XmpNamespaces.PagedText"/> namespace.
        /// </summary>
        public XmpPagedTextPackage()
            : base("xmpTPg", XmpNamespaces.PagedText)
        {
        }

        /// <summary>
        /// Sets the named colorants used in the document.
        /// </summary>
        /// <value>The colorants declared in a document.</value>
        public XmpColorantBase[] Colorants
        {
            set
            {
                XmpArray colorants = XmpArray.From(value, XmpArrayType.Ordered);
                this.Set("xmpTPg:Colorants", colorants);
            }
        }

        /// <summary>
        /// Sets the fonts used in the document.
        /// </summary>
        /// <value>The fonts declared in a document.</value>
        public XmpFont[] Fonts
        {
            set
            {
                // This is an array reference conversion, not a copy. The stored array shares the
                // caller's font objects.
                XmpComplexType[] values = value;
                // Fonts are written as an unordered array, matching the Unordered type in their
                // descriptor.
                XmpArray array = new XmpArray(XmpArrayType.Unordered, values);
                this.Set("xmpTPg:Fonts", array);
            }
        }

        /// <summary>
        /// Sets the maximum page size of a document.
        /// </summary>
        /// <value>The maximum page size.</value>
        public XmpDimensions MaxPageSize
        {
            set => this.Set("xmpTPg:MaxPageSize", value);
        }

        /// <summary>
        /// Gets or sets the number of pages in a document.
        /// </summary>
        /// <value>The number of pages.</value>
        public int? NumberOfPages
        {
            get => this.GetInt("xmpTPg:NPages");
            set => this.SetOptionalBool("xmpTPg:NPages", value);
        }

        /// <summary>
        /// Sets the names of the plates for a document's separations.
        /// </summary>
        /// <value>The names of the plates.</value>
        public string[] PlateNames
        {
            set => this.SetStringArray("xmpTPg:PlateNames", value, XmpArrayType.Ordered);
        }

        /// <inheritdoc/>
        public override void Set(string name, string value)
        {
            // Text written to NPages goes through SetInteger, so it is stored as an integer,
            // matching its XmpInteger descriptor. All other names fall to the base setter.
            if (name == "xmpTPg:NPages")
            {
                this.SetInteger(name, value);
            }
            else
            {
                base.Set(name, value);
            }
        }

        /// <inheritdoc/>
        public override void Set(string name, XmpArray value)
        {
            // Only Colorants arrays pass through ConvertArrayItems before storage. Arrays for
            // every other name are stored as given.
            if (name == "xmpTPg:Colorants")
            {
                base.Set(name, XmpMetadataSerializer.ConvertArrayItems(value));
            }
            else
            {
                base.Set(name, value);
            }
        }

        /// <summary>
        /// Colorants items are read as XmpColorantBase, Fonts items as XmpFont, and MaxPageSize as
        /// XmpDimensions. Unknown tags go to the base package.
        /// </summary>
        internal override XmpComplexType CreateComplexType(string tag)
        {
            switch (tag)
            {
                case "xmpTPg:Colorants":
                    return new XmpColorantBase();
                case "xmpTPg:Fonts":
                    return new XmpFont();
                case "xmpTPg:MaxPageSize":
                    return new XmpDimensions();

                default:
                    return base.CreateComplexType(tag);
            }
        }

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Colorants are ordered and Fonts are unordered. Both must match the array types their
            // setters build.
            yield return XmpPropertyDescriptor.CreateArray(
                "xmpTPg:Colorants",
                typeof(XmpColorantBase),
                XmpArrayType.Ordered,
                PropertyAccessLevels.Remove,
                Tags.PropertyType.Color);

            yield return XmpPropertyDescriptor.CreateArray(
                "xmpTPg:Fonts",
                typeof(XmpFont),
                XmpArrayType.Unordered,
                PropertyAccessLevels.Remove,
                Tags.PropertyType.Font);

            yield return XmpPropertyDescriptor.CreateScalar(
                "xmpTPg:NPages",
                typeof(XmpInteger),
                PropertyAccessLevels.Full,
                Tags.PropertyType.Measure);

            // PlateNames is the only array here with Full access, and it carries no tag.
            yield return XmpPropertyDescriptor.CreateArray(
                "xmpTPg:PlateNames",
                typeof(XmpText),
                XmpArrayType.Ordered,
                PropertyAccessLevels.Full);
        }
    }
}
