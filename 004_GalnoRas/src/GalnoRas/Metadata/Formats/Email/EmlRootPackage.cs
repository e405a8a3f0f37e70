/*
 * Handles EML messages through one serializer created from the input stream. CreateEmailPackage
 * copies the message's attachment names, headers, sender, subject and address lists into an
 * EmlPackage. SavePackageTo writes any edited subject, recipients and sender back into the message
 * before the serializer saves it. The same message is rendered to MHTML for previews, and the
 * serializer is the disposable handed out for release.
 */
using System.Collections.Generic;
using Aspose.Email;
using System.IO;
using System;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Email
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the root package of eml file metadata.
    /// </summary>
    [ComVisible(false)]
    public class EmlRootPackage : EmailRootPackage
    {
        private readonly EmlMailMessageSerializer emlReader;

        internal EmlRootPackage(Stream stream)
            : base(stream)
        {
            // The serializer reads the same stream passed to the base, and every member below
            // reaches the message through it.
            this.emlReader = new EmlMailMessageSerializer(stream);
        }

        /// <summary>
        /// Gets the email package.
        /// </summary>
        /// <value>
        /// The email package.
        /// </value>
        public new EmlPackage EmailPackage
        {
            get { return this.GetValue("Email").ToClass<EmlPackage>(); }
        }
        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Email, "message/rfc822", this.GetFileExtension());
        }

        internal override EmailPackage CreateEmailPackage()
        {
            var mailMessage = this.emlReader.GetValue();
            string[] attachmentNames = new string[mailMessage.Attachments.Count];
            for (int i = 0; i < mailMessage.Attachments.Count; i++)
            {
                attachmentNames[i] = mailMessage.Attachments[i].Name;
            }
            EmlPackage package = new EmlPackage(mailMessage.Headers);
            // Sender is set only when a From address exists; otherwise the Sender key stays unset.
            if (mailMessage.From != null)
            {
                package.Sender = mailMessage.From.Address;
            }
            package.Subject = mailMessage.Subject;
            package.SetAttachedFileNames(attachmentNames);
            package.Recipients = GetAddresses(mailMessage.To);
            package.CarbonCopyRecipients = GetAddresses(mailMessage.CC);
            package.BlindCarbonCopyRecipients = GetAddresses(mailMessage.Bcc);
            return package;
        }
        internal override void ClearPackage()
        {
            this.emlReader.GetValue().Attachments.Clear();
        }
        internal override void SavePackageTo(Stream stream)
        {
            // Only an Email package that has been created can carry edits, so the write-back is
            // skipped when the map has no Email entry.
            if (this.GetPropertyMap().ContainsKey("Email"))
            {
                this.SetAddresses(this.EmailPackage);
            }
            this.emlReader.SaveToStream(stream);
        }
        internal override void SaveEmail(Stream stream)
        {
            // This MHTML output is what the base class opens as a document for previews and page
            // sizes.
            this.emlReader.GetValue().Save(stream, Aspose.Email.SaveOptions.DefaultMhtml);
        }

        internal override IEnumerable<IDisposable> EnumerateDisposables()
        {
            yield return this.emlReader;
        }

        /// <summary>
        /// Set potentially changed MailMessage property values from EmailPackage to MailMessage
        /// </summary>
        /// <param name="emailPackage">The email package.</param>
        private void SetAddresses(EmailPackage emailPackage)
        {
            MailMessage message = this.emlReader.GetValue();
            message.Subject = emailPackage.Subject;
            this.SetAddresses(
                addressCollection: message.To,
                addresses: emailPackage.Recipients);
            this.SetAddresses(
                addressCollection: message.CC,
                addresses: emailPackage.CarbonCopyRecipients);
            this.SetAddresses(
                addressCollection: message.Bcc,
                addresses: emailPackage.BlindCarbonCopyRecipients);
            // When the message has no sender and the package gives none, a fixed placeholder
            // address is written and the method returns. In every other case the package value
            // replaces the message sender, even when that value is empty.
            if (message.Sender == null)
            {
                if (string.IsNullOrEmpty(emailPackage.Sender))
                {
                    message.Sender = "noreply@noreply.com";
                    return;
                }
            }
            message.Sender = emailPackage.Sender;
        }

        /// <summary>
        /// Set potentially changed MailAddress in MailAddressCollection
        /// </summary>
        /// <param name="addressCollection">MailAddressCollection.</param>
        /// <param name="addresses">Addresses</param>
        private void SetAddresses(MailAddressCollection addressCollection, string[] addresses)
        {
            // A null list from the package is treated as empty, which removes every address from
            // the collection.
            var foundAddresses = new UniqueSet<string>(addresses ?? new string[0]);

            // Walking backwards keeps RemoveAt from shifting entries that have not been visited
            // yet. For example, a collection of a, b, c with package c, d keeps c and leaves d in
            // the set; b and a are then removed, and d is appended, giving c, d. A collection of
            // a, a with package a keeps only the later a, because the first match empties the set.
            for (int index = addressCollection.Count - 1; index >= 0; index--)
            {
                if (foundAddresses.Contains(addressCollection[index].Address))
                {
                    foundAddresses.Remove(addressCollection[index].Address);
                }
                else
                {
                    addressCollection.RemoveAt(index);
                }
            }

            // Whatever remains in the set was not found in the collection, so it is appended as a
            // new address.
            foreach (string newEmail in foundAddresses)
            {
                addressCollection.Add(newEmail);
            }
        }

        private string[] GetAddresses(MailAddressCollection mailAddressCollection)
        {
            // Only the Address part of each entry is copied, so display names are not carried into
            // the package.
            string[] addresses = new string[mailAddressCollection.Count];
            for (int i = 0; i < mailAddressCollection.Count; i++)
            {
                addresses[i] = mailAddressCollection[i].Address;
            }
            return addresses;
        }

    }
}
