namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents XMP Adobe PDF schema package.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpPdfPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpPdfPackage"/> class, with the "pdf" prefix and the <see cref="XmpNamespaces.Pdf"/> namespace.
        /// </summary>
        public XmpPdfPackage()
            : base("pdf", XmpNamespaces.Pdf)
        {
        }

        /// <summary>
        /// Gets or sets the file keywords.
        /// </summary>
        /// <value>The file keywords.</value>
        public string Keywords
        {
            get => this.GetComplex("pdf:Keywords");
            set => this.Set("pdf:Keywords", value);
        }

        /// <summary>
        /// Gets or sets the version of the PDF specification.
        /// </summary>
        /// <value>The version of the PDF specification.</value>
        public string PdfVersion
        {
            get => this.GetComplex("pdf:PDFVersion");
            set => this.Set("pdf:PDFVersion", value);
        }

        /// <summary>
        /// Gets or sets the producer.
        /// </summary>
        /// <value>The producer.</value>
        public string Producer
        {
            get => this.GetComplex("pdf:Producer");
            set => this.Set("pdf:Producer", value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this document is trapped.
        /// </summary>
        /// <value>A value indicating whether this document is trapped.</value>
        /// <remarks>
        /// <para>
        /// Corresponding Document Info dictionary property: <b>Trapped</b> in PDF 1.3+
        /// </para>
        /// <para>
        /// <b>NOTE</b> Trapping information can be represented using the Xmp.xmpTPg.Trapped,
        /// Xmp.xmpTPg.TrappedVO, and Xmp.xmpTPg.TrappedOT properties that are part of the
        /// Paged-Text schema (used for character glyph trapping).
        /// </para>
        /// </remarks>
        public bool? IsTrapped
        {
            // Nullable, so both directions can carry null: the getter can hand it out and the
            // setter passes it on to SetOptionalBool.
            get => this.GetBool("pdf:Trapped");
            set => this.SetOptionalBool("pdf:Trapped", value);
        }

        /// <inheritdoc/>
        public override void Set(string name, string value)
        {
            // Text written to Trapped goes through SetBoolean, so it is stored as a Boolean,
            // matching the XmpBoolean descriptor. All other names fall to the base setter.
            if (name == "pdf:Trapped")
            {
                this.SetBoolean(name, value);
            }
            else
            {
                base.Set(name, value);
            }
        }

        /// <summary>
        /// Every property in this package is described with Full access. Keywords, PDFVersion and
        /// Producer are text with a tag each.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar(
                "pdf:Keywords",
                typeof(XmpText),
                PropertyAccessLevels.Full,
            Tags.Content.Keywords);

            yield return XmpPropertyDescriptor.CreateScalar(
                "pdf:PDFVersion",
                typeof(XmpText),
                PropertyAccessLevels.Full,
            Tags.Content.FileFormat);

            yield return XmpPropertyDescriptor.CreateScalar(
                "pdf:Producer",
                typeof(XmpText),
                PropertyAccessLevels.Full,
            Tags.Tool.Software);

            // Trapped is described as an XmpBoolean with no tag argument. It matches the Boolean
            // conversion in Set.
            yield return XmpPropertyDescriptor.CreateScalar(
                "pdf:Trapped",
                typeof(XmpBoolean),
                PropertyAccessLevels.Full);
        }
    }
}
