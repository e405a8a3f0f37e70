using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
#if !NET35
    [ComVisible(false)]
#endif
    public class SpreadsheetPackage : DocumentPackage
    {
        /// <summary>
        /// Initializes the new instance of the <see cref="SpreadsheetPackage" /> class.
        /// </summary>
        internal SpreadsheetPackage() : base(MetadataType.Spreadsheet, StringComparer.OrdinalIgnoreCase)
        {
            this.ContentTypeProperties = new SpreadsheetContentTypePackage();
        }

        #region document properties

        /// <summary>
        /// Gets or sets the Language property.
        /// </summary>
        public string Language
        {
            get { return this.GetValue("Language").ToClass<string>(); }
            set { this.SetValue("Language", value); }
        }

        /// <summary>
        /// Gets or sets the Author property.
        /// </summary>
        public string Author
        {
            get { return this.GetValue("Author").ToClass<string>(); }
            set { this.SetValue("Author", value); }
        }

        /// <summary>
        /// Gets or sets the Category property.
        /// </summary>
        public string Category
        {
            get { return this.GetValue("Category").ToClass<string>(); }
            set { this.SetValue("Category", value); }
        }

        /// <summary>
        /// Gets or sets the Comments property.
        /// </summary>
        public string Comments
        {
            get { return this.GetValue("Comments").ToClass<string>(); }
            set { this.SetValue("Comments", value); }
        }

        /// <summary>
        /// Gets or sets the Company property.
        /// </summary>
        public string Company
        {
            get { return this.GetValue("Company").ToClass<string>(); }
            set { this.SetValue("Company", value); }
        }

        /// <summary>
        /// Gets or sets the ContentStatus property.
        /// </summary>
        public string ContentStatus
        {
            get { return this.GetValue("ContentStatus").ToClass<string>(); }
            set { this.SetValue("ContentStatus", value); }
        }

        /// <summary>
        /// Gets or sets the ContentType property.
        /// </summary>
        public string ContentType
        {
            get { return this.GetValue("ContentType").ToClass<string>(); }
            set { this.SetValue("ContentType", value); }
        }

        /// <summary>
        /// Gets or sets the CreateTime property.
        /// </summary>
        public DateTime? CreatedTime
        {
            get { return this.GetValue("CreateTime").ToStruct<DateTime>(); }
            set { this.SetValue("CreateTime", (object)value); }
        }

        /// <summary>
        /// Gets or sets the TotalEditingTime property.
        /// </summary>
        public double? TotalEditingTime
        {
            get { return this.GetValue("TotalEditingTime").ToStruct<double>(); }
            set { this.SetValue("TotalEditingTime", (object)value); }
        }

        /// <summary>
        /// Gets or sets the HyperlinkBase property.
        /// </summary>
        public string HyperlinkBase
        {
            get { return this.GetValue("HyperlinkBase").ToClass<string>(); }
            set { this.SetValue("HyperlinkBase", value); }
        }

        /// <summary>
        /// Gets or sets the Keywords property.
        /// </summary>
        public string Keywords
        {
            get { return this.GetValue("Keywords").ToClass<string>(); }
            set { this.SetValue("Keywords", value); }
        }

        /// <summary>
        /// Gets or sets the LastSavedTime property.
        /// </summary>
        public DateTime? LastSavedTime
        {
            get { return this.GetValue("LastSavedTime").ToStruct<DateTime>(); }
            set { this.SetValue("LastSavedTime", (object)value); }
        }

        /// <summary>
        /// Gets or sets the LastPrinted property.
        /// </summary>
        public DateTime? LastPrintedDate
        {
            get { return this.GetValue("LastPrinted").ToStruct<DateTime>(); }
            set { this.SetValue("LastPrinted", (object)value); }
        }

        /// <summary>
        /// Gets or sets the LastSavedBy property.
        /// </summary>
        public string LastSavedBy
        {
            get { return this.GetValue("LastSavedBy").ToClass<string>(); }
            set { this.SetValue("LastSavedBy", value); }
        }

        /// <summary>
        /// Gets or sets the Manager property.
        /// </summary>
        public string Manager
        {
            get { return this.GetValue("Manager").ToClass<string>(); }
            set { this.SetValue("Manager", value); }
        }

        /// <summary>
        /// Gets or sets the NameOfApplication property.
        /// </summary>
        public string NameOfApplication
        {
            get { return this.GetValue("NameOfApplication").ToClass<string>(); }
            set { this.SetValue("NameOfApplication", value); }
        }

        /// <summary>
        /// Gets or sets the RevisionNumber property.
        /// </summary>
        public string Revision
        {
            get { return this.GetValue("RevisionNumber").ToString(); }
            set { this.SetValue("RevisionNumber", value); }
        }

        /// <summary>
        /// Gets or sets the Subject property.
        /// </summary>
        public string Subject
        {
            get { return this.GetValue("Subject").ToClass<string>(); }
            set { this.SetValue("Subject", value); }
        }

        /// <summary>
        /// Gets or sets the Template property.
        /// </summary>
        public string Template
        {
            get { return this.GetValue("Template").ToClass<string>(); }
            set { this.SetValue("Template", value); }
        }

        /// <summary>
        /// Gets or sets the Title property.
        /// </summary>
        public string Title
        {
            get { return this.GetValue("Title").ToClass<string>(); }
            set { this.SetValue("Title", value); }
        }

        /// <summary>
        /// Gets or sets the Version property.
        /// </summary>
        public string Version
        {
            get { return this.GetValue("Version").ToClass<string>(); }
            set { this.SetValue("Version", value); }
        }

        /// <summary>
        /// Gets specific ContentTypeProperties.
        /// </summary>
        public SpreadsheetContentTypePackage ContentTypeProperties
        {
            get { return this.GetValue("ContentTypeProperties").ToClass<SpreadsheetContentTypePackage>(); }
            internal set { this.SetValue("ContentTypeProperties", (object)value); }
        }

        #endregion

        #region common methods

        /// <summary>
        /// Sets String value of the specific property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <param name="value">Property String value.</param>
        public void Set(string propertyName, string value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Sets Boolean value of the specific property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <param name="value">Property Boolean value.</param>
        public void Set(string propertyName, bool value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Sets DateTime value of the specific property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <param name="value">Property DateTime value.</param>
        public void Set(string propertyName, DateTime value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Sets Integer value of the specific property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <param name="value">Property Integer value.</param>
        public void Set(string propertyName, int value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Sets Double value of the specific property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <param name="value">Property Double value.</param>
        public void Set(string propertyName, double value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        #endregion

        /// <summary>
        /// Applies the new values to metadata specific sub-packages.
        /// </summary>
        internal override void CommitStore()
        {
            this.ContentTypeProperties.CommitStore();

            base.CommitStore();
        }

        /// <summary>
        /// Gets a value indicating whether this instance has changes.
        /// </summary>
        internal override bool HasPendingChanges()
        {
            if (this.ContentTypeProperties.HasPendingChanges())
            {
                return true;
            }

            return base.HasPendingChanges();
        }

        /// <summary>
        /// Gets the collection of property descriptors that are available in current instance.
        /// </summary>
        /// <returns>Returns a collection of property descriptors.</returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("Language", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Language, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Author", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Creator, Tags.Document.BuiltIn, Tags.Document.OnlyUpdate);
            yield return new PropertyDescriptor("Category", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Type, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Comments", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Comment, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Company", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Corporate.Company, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("ContentStatus", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Status, Tags.Content.Type, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("ContentType", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Type, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("CreateTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Created, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("TotalEditingTime", MetadataPropertyType.Double, PropertyAccessLevels.Full, Tags.Time.TotalEditingTime, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("HyperlinkBase", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.PropertyType.Link, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Keywords", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Keywords, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("LastSavedTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Modified, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("LastPrinted", MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Printed, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("LastSavedBy", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Editor, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Manager", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Manager, Tags.Corporate.Manager, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("NameOfApplication", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Tool.Software, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("RevisionNumber", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Version, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Subject", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Subject, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Template", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Origin.Template, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Title", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Title, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Version", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Tool.SoftwareVersion, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("DocVersion", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Version, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("LinksUpToDate", MetadataPropertyType.Boolean, PropertyAccessLevels.Full, Tags.Content.Status, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("ScaleCrop", MetadataPropertyType.Boolean, PropertyAccessLevels.Full, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Bytes", MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.PropertyType.Measure, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Characters", MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.PropertyType.Measure, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("CharactersWithSpaces", MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.PropertyType.Measure, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Lines", MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.PropertyType.Measure, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Pages", MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.PropertyType.Measure, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Paragraphs", MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.PropertyType.Measure, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Words", MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.PropertyType.Measure, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Security", new[] { Tags.Document.BuiltIn, Tags.Document.ReadOnly });
            yield return new PropertyDescriptor("ContentTypeProperties", MetadataPropertyType.Metadata, PropertyAccessLevels.Read, Tags.Document.BuiltIn, Tags.Document.ReadOnly);
            yield return new PropertyDescriptor("SharedDoc", MetadataPropertyType.Boolean, PropertyAccessLevels.Full, Tags.Content.SharedDoc, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("HyperlinksChanged", MetadataPropertyType.Boolean, PropertyAccessLevels.Full, Tags.Content.HyperlinksChanged, Tags.Document.BuiltIn);
        }
    }
}
