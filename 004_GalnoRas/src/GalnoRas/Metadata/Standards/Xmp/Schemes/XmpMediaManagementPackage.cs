namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents XMP Media Management package.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpMediaManagementPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpMediaManagementPackage"/> class, with the "xmpMM" prefix and the <see cref="XmpNamespaces.XmpMM"/> namespace.
        /// </summary>
        public XmpMediaManagementPackage()
            : base("xmpMM", XmpNamespaces.XmpMM)
        {
        }

        /// <summary>
        /// Sets reference to the source original document from which this document is saved.
        /// </summary>
        /// <seealso cref="XmpResourceRef"/>
        /// <value>The reference to the source original document.</value>
        public XmpResourceRef DerivedFrom
        {
            // Write-only. When the value is read back, CreateComplexType supplies an
            // XmpResourceRef for this tag.
            set => this.Set("xmpMM:DerivedFrom", value);
        }

        /// <summary>
        /// Gets or sets the common identifier for all versions and renditions of a document.
        /// </summary>
        /// <value>The common document ID.</value>
        public string DocumentID
        {
            get => this.GetComplex("xmpMM:DocumentID");
            set => this.Set("xmpMM:DocumentID", value);
        }

        /// <summary>
        /// Sets the change history of a file.
        /// </summary>
        /// <value>The change history of a file.</value>
        public XmpResourceEvent[] History
        {
            set
            {
                // History is written as an ordered array, so the sequence of events is kept as
                // given.
                XmpArray array = XmpArray.From(value, XmpArrayType.Ordered);
                this.Set("xmpMM:History", array);
            }
        }

        /// <summary>
        /// Sets the references to the resources that were incorporated, by inclusion or reference, into the document.
        /// </summary>
        /// <value>The incorporated resources references.</value>
        public XmpResourceRef[] Ingredients
        {
            set
            {
                // Ingredients is written as an unordered array, so the item order carries no
                // meaning.
                XmpArray array = XmpArray.From(value, XmpArrayType.Unordered);
                this.Set("xmpMM:Ingredients", array);
            }
        }

        /// <summary>
        /// Gets or sets the identifier for a specific incarnation of a document, updated each time a file is saved.
        /// </summary>
        /// <value>The document incarnation ID.</value>
        public string InstanceID
        {
            get => this.GetComplex("xmpMM:InstanceID");
            set => this.Set("xmpMM:InstanceID", value);
        }

        /// <summary>
        /// Sets reference to the document as managed by a set of software using the Managed property.
        /// </summary>
        /// <seealso cref="XmpResourceRef"/>
        /// <value>The managed document reference.</value>
        public XmpResourceRef ManagedFrom
        {
            // Write-only. It uses the same resource-reference shape as DerivedFrom when read back.
            set => this.Set("xmpMM:ManagedFrom", value);
        }

        /// <summary>
        /// Gets or sets the name of the software agent that currently manages the manifest items represented by the Managed properties.
        /// </summary>
        /// <value>The manager name.</value>
        public string Manager
        {
            get => this.GetComplex("xmpMM:Manager");
            set => this.Set("xmpMM:Manager", value);
        }

        /// <summary>
        /// Gets or sets the URI for the format managed by the manager annotated by the Manager property.
        /// </summary>
        /// <value>Managed format URI.</value>
        public string ManageTo
        {
            get => this.GetComplex("xmpMM:ManageTo");
            set => this.Set("xmpMM:ManageTo", value);
        }

        /// <summary>
        /// Gets or sets the URI for an appropriate user interface as specified by software manager annotated by the Manager property.
        /// </summary>
        /// <value>Manager interface URI.</value>
        public string ManageUI
        {
            get => this.GetComplex("xmpMM:ManageUI");
            set => this.Set("xmpMM:ManageUI", value);
        }

        /// <summary>
        /// Gets or sets the variant name of the software manager annotated by the Manager property.
        /// </summary>
        /// <value>Manager variant.</value>
        public string ManagerVariant
        {
            get => this.GetComplex("xmpMM:ManagerVariant");
            set => this.Set("xmpMM:ManagerVariant", value);
        }

        /// <summary>
        /// Gets or sets the common identifier for the original resource from which this document was derived.
        /// </summary>
        /// <value>The original document ID.</value>
        public string OriginalDocumentID
        {
            get => this.GetComplex("xmpMM:OriginalDocumentID");
            set => this.Set("xmpMM:OriginalDocumentID", value);
        }

        /// <summary>
        /// Gets or sets the rendition class name for this resource.
        /// </summary>
        /// <remarks>
        /// This property can be used to determine what kind of rendition this particular
        /// resource is. The value in this property affects what other properties might be required or
        /// make sense.
        /// </remarks>
        /// <value>The name of the rendition class.</value>
        public string RenditionClass
        {
            get => this.GetComplex("xmpMM:RenditionClass");
            set => this.Set("xmpMM:RenditionClass", value);
        }

        /// <summary>
        /// Gets or sets the document rendition parameters of a file.
        /// </summary>
        /// <value>The document rendition parameters.</value>
        public string RenditionParams
        {
            get => this.GetComplex("xmpMM:RenditionParams");
            set => this.Set("xmpMM:RenditionParams", value);
        }

        /// <summary>
        /// Gets or sets the version identifier for this document.
        /// </summary>
        /// <value>The version identifier.</value>
        public string VersionID
        {
            get => this.GetComplex("xmpMM:VersionID");
            set => this.Set("xmpMM:VersionID", value);
        }

        /// <summary>
        /// Sets the historical version information of a file.
        /// </summary>
        /// <value>The version history list of a file.</value>
        public XmpVersion[] Versions
        {
            set
            {
                // Versions is ordered like History. This matches the Ordered type declared in its
                // descriptor below.
                XmpArray array = XmpArray.From(value, XmpArrayType.Ordered);
                this.Set("xmpMM:Versions", array);
            }
        }

        /// <summary>
        /// Maps a structure or array tag to the empty complex value that reading fills in.
        /// DerivedFrom, ManagedFrom and Ingredients share the resource-reference shape. History
        /// items are resource events and Versions items are versions. Any other tag is left to the
        /// base package.
        /// </summary>
        internal override XmpComplexType CreateComplexType(string tag)
        {
            switch (tag)
            {
                case "xmpMM:History":
                    return new XmpResourceEvent();
                case "xmpMM:DerivedFrom":
                case "xmpMM:ManagedFrom":
                case "xmpMM:Ingredients":
                    return new XmpResourceRef();
                case "xmpMM:Versions":
                    return new XmpVersion();

                default:
                    return base.CreateComplexType(tag);
            }
        }

        /// <summary>
        /// Yields the descriptors lazily, so each enumeration builds new descriptor objects. The
        /// structured and array properties get Remove access only, while the text identifiers get
        /// Full access.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // DerivedFrom is declared with the XmpResourceRef type, the same type
            // CreateComplexType returns for this tag.
            yield return XmpPropertyDescriptor.CreateScalar(
                "xmpMM:DerivedFrom",
                typeof(XmpResourceRef),
                PropertyAccessLevels.Remove,
                Tags.Origin.Source);

            // DocumentID and OriginalDocumentID are both plain text with Full access. They differ
            // only in their tag.
            yield return XmpPropertyDescriptor.CreateScalar(
                "xmpMM:DocumentID",
                typeof(XmpText),
                PropertyAccessLevels.Full,
                Tags.PropertyType.Identifier);

            yield return XmpPropertyDescriptor.CreateScalar(
                "xmpMM:OriginalDocumentID",
                typeof(XmpText),
                PropertyAccessLevels.Full,
                Tags.Origin.Source);

            yield return XmpPropertyDescriptor.CreateScalar(
                "xmpMM:VersionID",
                typeof(XmpText),
                PropertyAccessLevels.Full,
                Tags.Content.Version);

            // The array type here must match the one the Versions setter uses. Otherwise the
            // descriptor would disagree with the stored value.
            yield return XmpPropertyDescriptor.CreateArray(
                "xmpMM:Versions",
                typeof(XmpVersion),
                XmpArrayType.Ordered,
                PropertyAccessLevels.Remove,
            Tags.Content.Version);
        }
    }
}
