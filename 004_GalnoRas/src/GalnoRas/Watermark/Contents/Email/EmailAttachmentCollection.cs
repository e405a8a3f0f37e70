/*
 * Keeps a removable list of EmailAttachment wrappers in step with the message's attachment
 * collection. The constructor wraps every existing attachment. Add creates an attachment from
 * bytes and a name and puts it in both lists. Removing an item takes it out of the message
 * collection and disposes it.
 */
using System.Diagnostics;

namespace GalnoRas.Watermark.Contents.Email
{
    using System.IO;
    using Common;

    /// <summary>
    /// Provides methods for modifing collection of email attachments.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EmailAttachmentCollection : RemoveOnlyListBase<EmailAttachment>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly EmailContent emailContent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Email.AttachmentCollection attachmentCollection;

        internal EmailAttachmentCollection(EmailContent emailContent, Aspose.Email.AttachmentCollection attachmentCollection)
        {
            this.emailContent = emailContent;
            this.SetAttachments(attachmentCollection);

            foreach (var attachment in attachmentCollection)
            {
                this.GetItems().Add(new EmailAttachment(emailContent, attachment));
            }
        }

        /// <summary>
        /// Adds an attachment into message.
        /// </summary>
        /// <param name="fileContent">Content of the file.</param>
        /// <param name="name">The name.</param>
        /// <exception cref="System.ArgumentException">name, ArgumentException.CannotBeNullOrEmpty(name)</exception> 
        public void Add(byte[] fileContent, string name)
        {
            // The evaluation-limit check runs before argument validation, so it applies even to
            // calls with an empty name.
            EvaluationLimits.ValidatePartChange();
            ArgumentGuard2.RequireNotNullOrEmpty("name", name);

            MemoryStream newContent = new MemoryStream(fileContent);
            // The stream must outlive this call because the attachment is built on it; the owning
            // content disposes it.
            this.emailContent.AddDisposable(newContent);

            Aspose.Email.Attachment attachment = new Aspose.Email.Attachment(newContent, name);
            this.GetAttachments().Add(attachment);

            this.GetItems().Add(new EmailAttachment(this.emailContent, attachment));
        }

        internal Aspose.Email.AttachmentCollection GetAttachments()
        {
            return this.attachmentCollection;
        }

        private void SetAttachments(Aspose.Email.AttachmentCollection value)
        {
            this.attachmentCollection = value;
        }

        internal override void OnItemRemoving(EmailAttachment value)
        {
            // Runs as the item is removed, so the wrapper list and the message collection lose it
            // together.
            this.GetAttachments().Remove(value.GetAttachment());
            value.GetAttachmentBase().Dispose();
        }
    }
}
