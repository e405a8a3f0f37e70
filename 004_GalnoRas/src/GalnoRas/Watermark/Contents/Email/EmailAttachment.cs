using System.Diagnostics;

namespace GalnoRas.Watermark.Contents.Email
{
    /// <summary>
    /// Provides mothods for modifying an attachment of an Email file.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EmailAttachment : EmailAttachmentBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Email.Attachment attachment;

        /// <summary>
        /// The same object is held twice: the base keeps it as AttachmentBase for content access,
        /// and this class keeps it as Attachment for Name.
        /// </summary>
        internal EmailAttachment(EmailContent emailContent, Aspose.Email.Attachment attachment)
            : base(emailContent, attachment)
        {
            this.SetAttachment(attachment);
        }

        /// <summary>
        /// Gets or sets attachment file name which will be used if you save message into a local file system or send it via SMTP.
        /// </summary>
        public string Name
        {
            get { return this.GetAttachment().Name; }
            set
            {
                // Null or empty names are rejected because the name is used when the message is
                // saved to a file or sent via SMTP.
                ArgumentGuard2.RequireNotNullOrEmpty("value", value);
                this.GetAttachment().Name = value;
            }
        }

        internal Aspose.Email.Attachment GetAttachment()
        {
            return this.attachment;
        }

        private void SetAttachment(Aspose.Email.Attachment value)
        {
            this.attachment = value;
        }
    }
}
