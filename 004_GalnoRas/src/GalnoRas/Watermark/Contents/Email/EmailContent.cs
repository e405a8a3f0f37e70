/*
 * Loads an email message in MSG, Outlook template, EML or EMLX form from the source stream. It
 * exposes the sender, recipients, subject, bodies, attachments and embedded objects. The
 * constructor picks format-specific load options, loads the message, and then builds save options
 * from the loaded message, because the MSG branch inspects it. The sender and recipient lists are
 * wrapped once at load time, while attachments and embedded objects are wrapped on first access.
 * Saving writes the message with the save options chosen at load, previews are rendered from the
 * message, and disposal releases it.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Email;
using System.Diagnostics;
using System.IO;

namespace GalnoRas.Watermark.Contents.Email
{
    /// <summary>
    /// Provides functionality for working with Email files.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class EmailContent : Content
    {
        /// <summary>
        /// Chosen once from the loaded format; every SaveAs overload writes with these.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Email.SaveOptions saveOptions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Email.FileFormatInfo fileFormatInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EmailAttachmentCollection attachments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isDisposed;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EmailEmbeddedObjectCollection embeddedObjects;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EmailAddress __from;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EmailAddressCollection __to;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EmailAddressCollection __cc;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EmailAddressCollection __bcc;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Email.MailMessage mailMessage;

        /// <summary>
        /// The EmailLoadOptions argument goes to the base. The email library's own load options
        /// come from the detected format type, and an unsupported type throws before anything is
        /// loaded.
        /// </summary>
        internal EmailContent(StreamSlice dataLoader, WatermarkStrategyRegistry<WatermarkStrategy> length, Aspose.Email.FileFormatInfo fileFormatInfo, EmailLoadOptions loadOptions, WatermarkerSettings settings)
            : base(dataLoader, length, loadOptions, settings)
        {
            this.fileFormatInfo = fileFormatInfo;
            var mailLoadOptions = this.GetMailLoadOptions(fileFormatInfo.FileFormatType);
            this.SetMailMessage(MailMessageLoader.Load(this.GetSource().GetBaseStream(), mailLoadOptions));
            // Must follow SetMailMessage, because for MSG and Outlook templates GetSaveOption
            // converts the loaded message to read its Unicode format.
            this.saveOptions = this.GetSaveOption(fileFormatInfo.FileFormatType);

            this.SetTo(new EmailAddressCollection(this.GetMailMessage().To));
            this.SetCc(new EmailAddressCollection(this.GetMailMessage().CC));
            this.SetBcc(new EmailAddressCollection(this.GetMailMessage().Bcc));

            // From stays null when the message has no sender.
            if (this.GetMailMessage().From != null)
            {
                this.SetFrom(new EmailAddress(this.GetMailMessage().From));
            }

            this.GetMailMessage().IsBodyHtml = false;
        }

        /// <summary>
        /// Gets attachement of a message.
        /// </summary>
        /// <value>The collection of attachments.</value>
        public EmailAttachmentCollection Attachments
        {
            get
            {
                // Created on first access and reused, so repeated calls return the same collection
                // and its removals persist.
                if (this.attachments == null)
                {
                    this.attachments = new EmailAttachmentCollection(this, this.GetMailMessage().Attachments);
                }
                
                return this.attachments;
            }
        }

        /// <summary>
        /// Gets the embedded objects.
        /// </summary>
        /// <value>The embedded objects.</value>
        public EmailEmbeddedObjectCollection EmbeddedObjects
        {
            get
            {
                if (this.embeddedObjects == null)
                {                    
                    // Built lazily like Attachments and kept for later calls.
                    this.embeddedObjects = new EmailEmbeddedObjectCollection(this);
                }

                return this.embeddedObjects;
            }            
        }

        /// <summary>
        /// Gets sender of the email.
        /// </summary>
        public EmailAddress From
        {
            get { return this.__from; }
        }

        private void SetFrom(EmailAddress value)
        {
            this.__from = value;
        }

        /// <summary>
        /// Gets the recipients.
        /// </summary>
        public EmailAddressCollection To
        {
            get { return this.__to; }
        }

        private void SetTo(EmailAddressCollection value)
        {
            this.__to = value;
        }

        /// <summary>
        /// Gets carbon copy recipients 
        /// </summary>
        public EmailAddressCollection Cc
        {
            get { return this.__cc; }
        }

        private void SetCc(EmailAddressCollection value)
        {
            this.__cc = value;
        }

        /// <summary>
        /// Gets blind carbon copy recipients
        /// </summary>
        public EmailAddressCollection Bcc
        {
            get { return this.__bcc; }
        }

        private void SetBcc(EmailAddressCollection value)
        {
            this.__bcc = value;
        }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject
        {
            get { return this.GetMailMessage().Subject; }
            set { this.GetMailMessage().Subject = value; }
        }

        /// <summary>
        /// Gets the body.
        /// </summary>
        public string Body
        {
            get
            {
                string body = this.GetMailMessage().Body;
                // A missing body reads as an empty string, never null.
                return body ?? (body = string.Empty);
            }
        }

        /// <summary>
        /// Gets the Html body.
        /// </summary>
        /// <value>Html body.</value>
        public string HtmlBody
        {
            get
            {
                string htmlBody = this.GetMailMessage().HtmlBody;
                return htmlBody ?? (htmlBody = string.Empty);
            }
        }

        /// <summary>
        /// Gets the type of the body.
        /// </summary>
        public EmailBodyType BodyType
        {
            get
            {
                // Gives Html whenever the HTML body is non-empty, even if a plain body also
                // exists; a message with only a plain body gives PlainText.
                return !String.IsNullOrEmpty(this.HtmlBody) ? EmailBodyType.Html : EmailBodyType.PlainText;
            }
        }

        internal Aspose.Email.MailMessage GetMailMessage()
        {
            return this.mailMessage;
        }

        private void SetMailMessage(Aspose.Email.MailMessage value)
        {
            this.mailMessage = value;
        }

        internal override void SaveAs(string filePath)
        {
            // The overloads without options pass a new EmailSaveOptions, which ends in the same
            // format-specific save.
            this.SaveAs(filePath, new EmailSaveOptions());
        }

        internal override void SaveAs(string filePath, SaveOptions saveOptions)
        {
            // The message is written with the format-specific options built in the constructor, so
            // the saved file keeps the loaded format.
            this.GetMailMessage().Save(filePath, this.saveOptions);
        }

        internal override void SaveAs(Stream stream)
        {
            this.SaveAs(stream, new EmailSaveOptions());
        }

        internal override void SaveAs(Stream stream, SaveOptions saveOptions)
        {
            this.GetMailMessage().Save(stream, this.saveOptions);
        }

        internal override IDocumentInfo GetDocumentInfo()
        {
            IList<PageInfo> pages;
            IDocumentInfo docInfo;
            try
            {
                // Reports the message as a single page. If building the info throws,
                // DocumentInfo3.Empty is returned instead.
                pages = new List<PageInfo>(1);
                pages.Add(new PageInfo(1, 0, 0));
                docInfo = new DocumentInfo3(this.GetFileType(), false, 1, this.GetSource().GetLength(), pages);
            }
            catch
            {
                docInfo = DocumentInfo3.Empty;
            }

            return docInfo;
        }

        internal override FileType GetFileType()
        {
            // The public file type is mapped from the format detected when the content was
            // created.
            return EmailContentLoader.ToFileType(this.fileFormatInfo.FileFormatType);
        }

        internal override void OnPrepare()
        {
            // Appends the evaluation notice in parentheses to an existing subject, or uses the
            // notice alone when the subject is null or empty; for example, the subject "Report"
            // becomes "Report (notice)".
            this.Subject = string.IsNullOrEmpty(this.Subject)
                ? "Evaluation only. Created with GalnoRas.Watermark. Copyright 2024 Example Software Inc."
                : string.Format("{0} ({1})", this.Subject, "Evaluation only. Created with GalnoRas.Watermark. Copyright 2024 Example Software Inc.");
        }

        protected override void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls no-ops. The message is disposed only on the explicit
            // disposing path, not from a finalizer.
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                this.GetMailMessage().Dispose();
            }
            
            base.Dispose(disposing);
            this.isDisposed = true;
        }

        internal override void ApplyWatermark(Watermark watermark, WatermarkOptions watermarkOptions)
        {
            // Watermarks are not applied through this path for email; every call throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        internal override void GeneratePreview(PreviewOptions options)
        {
            EmailPreviewRenderer renderer = new EmailPreviewRenderer(options, this.GetMailMessage());
            renderer.RenderPages();
        }

        private Aspose.Email.SaveOptions GetSaveOption(Aspose.Email.FileFormatType fileFormatType)
        {
            switch (fileFormatType)
            {
                case Aspose.Email.FileFormatType.Msg:
                case Aspose.Email.FileFormatType.OutlookTemplate:
                    // The temporary MAPI copy only serves to read the message format and is
                    // disposed once the options are built. Original dates and the signature are
                    // preserved on save.
                    using (Aspose.Email.Mapi.MapiMessage mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(this.GetMailMessage()))
                        return new Aspose.Email.MsgSaveOptions(this.GetMsgSaveType(mapiMessage.MessageFormat == Aspose.Email.Mapi.OutlookMessageFormat.Unicode,
                            fileFormatType == Aspose.Email.FileFormatType.OutlookTemplate))
                        {
                            PreserveOriginalDates = true,
                            PreserveSignature = true,
                            SaveAsTemplate = fileFormatType == Aspose.Email.FileFormatType.OutlookTemplate
                        };
                case Aspose.Email.FileFormatType.Eml:
                    return new Aspose.Email.EmlSaveOptions(Aspose.Email.MailMessageSaveType.EmlFormat);
                case Aspose.Email.FileFormatType.Emlx:
                    return new Aspose.Email.EmlSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat);
            }

            // Any other format is logged through the settings and rejected.
            UnsupportedFileTypeException exception = new UnsupportedFileTypeException();
            this.GetSettings2().LogError(exception, "{0} is not supported for now.", fileFormatType);
            throw exception;
        }

        private Aspose.Email.MailMessageSaveType GetMsgSaveType(bool unicode, bool isTemplate)
        {
            // A template always saves as OutlookTemplateFormat. Otherwise a Unicode message picks
            // OutlookMessageFormatUnicode and a non-Unicode one picks OutlookMessageFormat; for
            // example, unicode true and isTemplate false give OutlookMessageFormatUnicode.
            return isTemplate == false ? (unicode == false ? Aspose.Email.MailMessageSaveType.OutlookMessageFormat : Aspose.Email.MailMessageSaveType.OutlookMessageFormatUnicode)
                : Aspose.Email.MailMessageSaveType.OutlookTemplateFormat;
        }

        /// <summary>
        /// Covers the same four formats as GetSaveOption. Any other type is logged and throws
        /// before a message is loaded.
        /// </summary>
        private Aspose.Email.LoadOptions GetMailLoadOptions(Aspose.Email.FileFormatType fileFormatType)
        {
            Aspose.Email.LoadOptions loadOptions; 

            switch (fileFormatType)
            {
                case Aspose.Email.FileFormatType.Msg:
                case Aspose.Email.FileFormatType.OutlookTemplate:
                    loadOptions = new Aspose.Email.MsgLoadOptions();
                    break;
                case Aspose.Email.FileFormatType.Eml:
                    // EML loads keep TNEF attachments preserved.
                    loadOptions = new Aspose.Email.EmlLoadOptions { PreserveTnefAttachments = true };
                    break;
                case Aspose.Email.FileFormatType.Emlx:
                    loadOptions = new Aspose.Email.EmlxLoadOptions();
                    break;
                default:
                    UnsupportedFileTypeException exception = new UnsupportedFileTypeException();
                    this.GetSettings2().LogError(exception, "{0} is not supported for now.", fileFormatType);
                    throw exception;
            }
            
            // Set for every supported format, so embedded messages keep their own format on load.
            loadOptions.PreserveEmbeddedMessageFormat = true;
            return loadOptions;
        }
    }
}
