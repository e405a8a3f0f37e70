/*
 * Base for email root packages that ties a lazily built EmailPackage to format-specific hooks:
 * subclasses supply the package, clear attachments and serialize the message. The constructor
 * registers CreateEmailPackage as the factory for the Email key. For preview and page listing, the
 * message is serialized once into memory and opened as a document, and both operations then share
 * that document.
 */
using System.Drawing;
using System.IO;
using ZenbeMex;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Email
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the root package of email file metadata.
    /// </summary>
    [ComVisible(false)]
    public abstract class EmailRootPackage : RootMetadataPackage
    {
        /// <summary>
        /// Cached document built by LoadMetadataLoader; it stays null until a preview or page info
        /// is first requested.
        /// </summary>
        private Document metadataLoader;
        internal abstract EmailPackage CreateEmailPackage();
        internal abstract void ClearPackage();
        internal abstract void SaveEmail(Stream stream);

        internal EmailRootPackage(Stream stream)
            : base(stream)
        {
            this.AddPropertyFactory("Email", CreateEmailPackage, true);
        }

        /// <summary>
        /// Gets the email package.
        /// </summary>
        /// <value>
        /// The email package.
        /// </value>
        public EmailPackage EmailPackage
        {
            get { return this.GetValue("Email").ToClass<EmailPackage>(); }
        }

        internal override bool SupportsSanitize { get => false; }

        /// <summary>
        /// Clear email attachments.
        /// </summary>
        public void ClearAttachments()
        {
            this.ClearPackage();
            // The underlying message is cleared either way, but the package is updated only when
            // the Email entry is already in the property map.
            if (this.GetPropertyMap().ContainsKey("Email"))
            {
                this.EmailPackage.SetAttachedFileNames(null);
            }
        }

        internal override PreviewGenerator4 GeneratePreview(PreviewOptions previewOptions)
        {
            this.LoadMetadataLoader();
            return new WordsPageRenderer(previewOptions, this.metadataLoader);
        }

        internal override ReadOnlyList<PageInfo> GetPages()
        {
            this.LoadMetadataLoader();
            ReadOnlyList<PageInfo> pagesInfo = new ReadOnlyList<PageInfo>();
            for (int index = 0; index < this.metadataLoader.PageCount; index++)
            {
                SizeF size = this.metadataLoader.GetPageInfo(index).SizeInPoints;
                // Sizes in points are truncated to whole numbers, so 612.5 by 792.9 becomes 612 by
                // 792. Page numbers are one-based.
                pagesInfo.AddItem(new PageInfo((int)size.Width, (int)size.Height, index + 1));
            }
            return pagesInfo;
        }

        private void LoadMetadataLoader()
        {
            if (this.metadataLoader != null)
            {
                return;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                this.SaveEmail(stream);
                // Rewinding after the write is needed, otherwise the document would start reading
                // at the end of the data just written.
                stream.Position = 0;
                this.metadataLoader = DocumentContext.OpenEmailDocument(stream);
            }
        }
    }
}
