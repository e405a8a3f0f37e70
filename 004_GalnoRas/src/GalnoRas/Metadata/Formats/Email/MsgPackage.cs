/*
 * Extends the common email fields with the message body, categories and two timestamps, each
 * stored under its own key. Body and Categories are read-only to callers and filled through
 * internal setters, while the timestamps fall back to DateTime.MinValue when no value is stored.
 * The descriptor list restates the six inherited entries rather than calling the base list, so a
 * change to the shared keys must be made in both places.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;

namespace GalnoRas.Metadata.Formats.Email
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the package of msg metadata.
    /// </summary>
    [ComVisible(false)]
    public class MsgPackage : EmailPackage
    {
        /// <summary>
        /// Gets the message body.
        /// </summary>
        /// <value>
        /// The body.
        /// </value>
        public string Body
        {
            get { return this.GetValue("Body").ToClass<string>(); }
        }
        /// <summary>
        /// The setter is internal, so only the loading code fills the body and callers have no
        /// public way to write it.
        /// </summary>
        internal void SetBody(string value) { this.SetValue("Body", value); }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        public string[] Categories
        {
            get { return this.GetValue("Categories").ToArray<string>(); }
        }
        internal void SetCategories(string[] value) { this.SetValue("Categories", value); }

        /// <summary>
        /// Gets or sets the delivery time.
        /// </summary>
        public DateTime DeliveryTime
        {
            // A missing DeliveryTime reads as DateTime.MinValue, so callers cannot tell an absent
            // value from one set to that minimum; ClientSubmitTime below behaves the same way.
            get { return this.GetValue("DeliveryTime").ToStruct<DateTime>(DateTime.MinValue); }
            set { this.SetValue("DeliveryTime", value); }
        }

        /// <summary>
        /// Gets or sets the client submit time.
        /// </summary>
        public DateTime ClientSubmitTime
        {
            get { return this.GetValue("ClientSubmitTime").ToStruct<DateTime>(DateTime.MinValue); }
            set { this.SetValue("ClientSubmitTime", value); }
        }

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("Body", MetadataPropertyType.String, PropertyAccessLevels.AddOrUpdate, Tags.Content.Body);
            yield return new PropertyDescriptor("Subject", MetadataPropertyType.String, PropertyAccessLevels.AddOrUpdate, Tags.Content.Subject);
            yield return new PropertyDescriptor("Recipients", MetadataPropertyType.StringArray, PropertyAccessLevels.AddOrUpdate, Tags.Person.Recipient);
            yield return new PropertyDescriptor("CC", MetadataPropertyType.StringArray, PropertyAccessLevels.AddOrUpdate, Tags.Person.Recipient);
            yield return new PropertyDescriptor("BCC", MetadataPropertyType.StringArray, PropertyAccessLevels.AddOrUpdate, Tags.Person.Recipient);
            yield return new PropertyDescriptor("Sender", MetadataPropertyType.String, PropertyAccessLevels.AddOrUpdate, Tags.Person.Creator);
            yield return new PropertyDescriptor("Headers", MetadataPropertyType.Metadata, PropertyAccessLevels.AddOrUpdate);
            // Categories and both timestamps carry no tag, unlike Body, which is tagged as
            // content.
            yield return new PropertyDescriptor("Categories", MetadataPropertyType.StringArray, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("DeliveryTime", MetadataPropertyType.DateTime, PropertyAccessLevels.AddOrUpdate);
            yield return new PropertyDescriptor("ClientSubmitTime", MetadataPropertyType.DateTime, PropertyAccessLevels.AddOrUpdate);
        }
    }
}
