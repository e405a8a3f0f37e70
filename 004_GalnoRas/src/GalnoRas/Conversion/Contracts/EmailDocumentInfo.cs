using System.Collections.Generic;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents email document info.
    /// </summary>
    public class EmailDocumentInfo : DocumentInfo
    {
        /// <summary>
        /// Everything is read from the message here, so the finished object keeps no reference to
        /// mailMessage.
        /// </summary>
        internal EmailDocumentInfo(MailMessage mailMessage, FileType fileType, long size) : base(fileType, size)
        {
            this.AttachmentsCount = mailMessage.Attachments.Count;
            // Names go into a new list in attachment order, so AttachmentsNames[i] belongs to the
            // i-th attachment. Duplicate names are kept, and the list length equals
            // AttachmentsCount.
            List<string> attachmentsNames = new List<string>();
            foreach (Attachment attachment in mailMessage.Attachments)
            {
                attachmentsNames.Add(attachment.Name);
            }

            this.AttachmentsNames = attachmentsNames;

            this.IsHtml = mailMessage.IsBodyHtml;
            this.IsEncrypted = mailMessage.IsEncrypted;
            this.IsSigned = mailMessage.IsSigned;
            // CreationDate is inherited from DocumentInfo and takes the message's Date value.
            this.CreationDate = mailMessage.Date;
        }

        /// <summary>
        /// Gets a value indicating whether the email document has digital signature.
        /// </summary>
        /// <value>
        ///   <c>true</c> if email document has digital signature; otherwise, <c>false</c>.
        /// </value>
        public bool IsSigned { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the email document is encrypted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if email document is encrypted; otherwise, <c>false</c>.
        /// </value>
        public bool IsEncrypted { get; private set; }

        /// <summary>
        /// Gets a value indicating whether email document body is a HTML.
        /// </summary>
        /// <value>
        ///   <c>true</c> if email document body is a HTML; otherwise, <c>false</c>.
        /// </value>
        public bool IsHtml { get; private set; }

        /// <summary>
        /// Gets email document attachments count.
        /// </summary>
        /// <value>
        /// Attachment count.
        /// </value>
        public int AttachmentsCount { get; private set; }

        /// <summary>
        /// Gets email document attachments names.
        /// </summary>
        /// <value>
        /// Names of attachments.
        /// </value>
        public IList<string> AttachmentsNames { get; private set; }
    }
}
