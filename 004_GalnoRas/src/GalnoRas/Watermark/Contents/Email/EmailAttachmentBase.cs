/*
 * Wraps a mail attachment or linked resource and exposes its identifier, media type and bytes.
 * Each read rewinds the stored content stream to the start and copies from it, so callers never
 * hold or move the stored stream. New content is copied into memory and registered with the owning
 * EmailContent for disposal. It is swapped in only after the old stream has been unregistered and
 * disposed.
 */
using System.Diagnostics;
using System.IO;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Email
{
    /// <summary>
    /// Represents an attachment of an Email file.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class EmailAttachmentBase : Attachment
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly EmailContent emailContent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Email.AttachmentBase attachmentBase;

        internal EmailAttachmentBase(EmailContent emailContent, Aspose.Email.AttachmentBase attachmentBase)
        {
            this.emailContent = emailContent;
            this.SetAttachmentBase(attachmentBase);
        }

        /// <summary>
        /// Gets the unique ID of this attachment.
        /// </summary>
        public string ContentId
        {
            get { return this.GetAttachmentBase().ContentId; }
        }

        /// <summary>
        /// Type of an attachment MIME
        /// </summary>
        public string MediaType
        {
            // Returns null, rather than throwing, when the attachment has no content type.
            get { return this.GetAttachmentBase().ContentType == null ? null : this.GetAttachmentBase().ContentType.MediaType; }
        }

        /// <summary>Gets the raw content of the attachment.</summary>
        /// <value>The raw content of the attachment.</value>
        public override byte[] Content
        {
            get
            {
                // Rewinding is needed because an earlier read leaves the stream at its end, which
                // would yield no bytes.
                this.GetAttachmentBase().ContentStream.Position = 0;
                return StreamSlice.ReadAllBytes(this.GetAttachmentBase().ContentStream);
            }
        }

        internal Aspose.Email.AttachmentBase GetAttachmentBase()
        {
            return this.attachmentBase;
        }

        private void SetAttachmentBase(Aspose.Email.AttachmentBase value)
        {
            this.attachmentBase = value;
        }

        internal override Stream OpenContentStream()
        {
            this.GetAttachmentBase().ContentStream.Position = 0;
            Stream newContent = StreamSlice.CopyToMemory(this.GetAttachmentBase().ContentStream);
            return newContent;
        }

        internal override void SetContentFromStream(Stream value)
        {
            Stream newContent = StreamSlice.CopyToMemory(value);
            // The owning content disposes this copy later, unless it is replaced first.
            this.emailContent.AddDisposable(newContent);
            this.SetContentStream(newContent);
        }

        private void SetContentStream(Stream value)
        {
            // The old stream is unregistered before it is disposed, so the owner no longer holds a
            // disposed stream.
            if (GetAttachmentBase().ContentStream != null)
            {
                emailContent.RemoveDisposable(GetAttachmentBase().ContentStream);
                GetAttachmentBase().ContentStream.Dispose();
            }

            GetAttachmentBase().ContentStream = value;
        }
    }
}
