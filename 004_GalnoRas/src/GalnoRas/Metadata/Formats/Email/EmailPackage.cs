/*
 * Exposes an email's common header fields as a property map. Each property reads and writes a
 * value under a fixed string key through the inherited GetValue and SetValue, and
 * FetchKnownPropertyDescriptors declares those same keys with their types, access levels and tags.
 * The constructor copies the raw header collection into a nested EmailHeaderPackage stored under
 * the Headers key. Subclasses add format-specific fields, and the root packages fill the values
 * after construction.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System.Collections.Generic;

namespace GalnoRas.Metadata.Formats.Email
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the package of email header metadata.
    /// </summary>
    [ComVisible(false)]
    public abstract class EmailPackage : CustomPackage
    {
        internal EmailPackage(MetadataType format, Aspose.Email.Mime.HeaderCollection headers)
            : base(format)
        {
            // With null headers no Headers entry is written at all, so the nested package exists
            // only when the message supplied a header collection.
            if (headers != null)
            {
                EmailHeaderPackage headersPackage = new EmailHeaderPackage(format);
                // Each header name becomes one entry in the nested package, and its value is
                // whatever headers.Get returns for that name.
                foreach (string key in headers)
                {
                    headersPackage.SetValue(key, headers.Get(key));
                }
                this.Headers = headersPackage;
            }
        }

        /// <summary>
        /// Gets the attached file names.
        /// </summary>
        public string[] AttachedFileNames
        {
            // Attached file names are read-only to callers; only SetAttachedFileNames writes them,
            // and the root packages call it when they build or clear the package.
            get { return this.GetValue("AttachedFileNames").ToArray<string>(); }
        }
        internal void SetAttachedFileNames(string[] value) { this.SetValue("AttachedFileNames", value); }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject
        {
            get { return this.GetValue("Subject").ToClass<string>(); }
            set { this.SetValue("Subject", value); }
        }

        /// <summary>
        /// Gets or sets the To field values.
        /// </summary>
        public string[] Recipients
        {
            get { return this.GetValue("Recipients").ToArray<string>(); }
            set { this.SetValue("Recipients", value); }
        }

        /// <summary>
        /// Gets or sets the CC field values.
        /// </summary>
        public string[] CarbonCopyRecipients
        {
            // The value is stored under the key CC, not under the property name, and that key must
            // match the descriptor in FetchKnownPropertyDescriptors; BCC below follows the same
            // rule.
            get { return this.GetValue("CC").ToArray<string>(); }
            set { this.SetValue("CC", value); }
        }

        /// <summary>
        /// Gets or sets the BCC field values.
        /// </summary>
        public string[] BlindCarbonCopyRecipients
        {
            get { return this.GetValue("BCC").ToArray<string>(); }
            set { this.SetValue("BCC", value); }
        }

        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        public string Sender
        {
            get { return this.GetValue("Sender").ToClass<string>(); }
            set { this.SetValue("Sender", value); }
        }

        /// <summary>
        /// Gets the headers.
        /// </summary>
        /// <value>
        /// The headers.
        /// </value>
        public EmailHeaderPackage Headers
        {
            get { return this.GetValue("Headers").ToClass<EmailHeaderPackage>(); }
            set { this.SetValue("Headers", value); }
        }

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // The names here are the map keys the properties above use, so renaming one side alone
            // breaks the match. To, CC and BCC all carry the same Recipient tag.
            yield return new PropertyDescriptor("Subject", MetadataPropertyType.String, PropertyAccessLevels.AddOrUpdate, Tags.Content.Subject);
            yield return new PropertyDescriptor("Recipients", MetadataPropertyType.StringArray, PropertyAccessLevels.AddOrUpdate, Tags.Person.Recipient);
            yield return new PropertyDescriptor("CC", MetadataPropertyType.StringArray, PropertyAccessLevels.AddOrUpdate, Tags.Person.Recipient);
            yield return new PropertyDescriptor("BCC", MetadataPropertyType.StringArray, PropertyAccessLevels.AddOrUpdate, Tags.Person.Recipient);
            yield return new PropertyDescriptor("Sender", MetadataPropertyType.String, PropertyAccessLevels.AddOrUpdate, Tags.Person.Creator);
            // Headers is the only entry with no tag, and it holds the nested header package as a
            // Metadata value rather than a plain string.
            yield return new PropertyDescriptor("Headers", MetadataPropertyType.Metadata, PropertyAccessLevels.AddOrUpdate);
        }
    }
}
