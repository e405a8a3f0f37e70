namespace GalnoRas.Metadata.Formats.Document
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Represents Diagram package of document open XML format.
    /// </summary>
    [ComVisible(false)]
    public class DiagramPackage : DocumentPackage
    {
        #region Built-in Properties

        /// <summary>
        /// Gets or sets the alternate name list.
        /// More information: <see cref="Tags.Content.Title"/>.
        /// </summary>
        public string AlternateNames
        {
            // The key must match the "AlternateNames" descriptor name exactly.
            get { return GetValue("AlternateNames").ToClass<string>(); }
            set { SetValue("AlternateNames", value); }
        }

        /// <summary>
        /// Gets the build number of the application version.
        /// More information: <see cref="Tags.Tool.SoftwareVersion"/>.
        /// </summary>
        public string BuildNumberCreated
        {
            // No setter is exposed, so this property only reads the stored key.
            get { return GetValue("BuildNumberCreated").ToClass<string>(); }
        }

        /// <summary>
        /// Gets the build number of the application version used to lastly edit.
        /// More information: <see cref="Tags.Tool.SoftwareVersion"/>.
        /// </summary>
        public string BuildNumberEdited
        {
            // This is read-only like BuildNumberCreated, and it shares Tags.Tool.SoftwareVersion
            // with it in the descriptor list.
            get { return GetValue("BuildNumberEdited").ToClass<string>(); }
        }

        /// <summary>
        /// Gets or sets the category of the document.
        /// More information: <see cref="Tags.Content.Type"/>.
        /// </summary>
        public string Category
        {
            get { return GetValue("Category").ToClass<string>(); }
            set { SetValue("Category", value); }
        }
        
        /// <summary>
        /// Gets or sets the company.
        /// More information: <see cref="Tags.Corporate.Company"/>.
        /// </summary>
        public string Company
        {
            get { return GetValue("Company").ToClass<string>(); }
            set { SetValue("Company", value); }
        }        
        
        /// <summary>
        /// Gets or sets the creator.
        /// More information: <see cref="Tags.Person.Creator"/>.
        /// </summary>
        public string Creator
        {
            get { return GetValue("Creator").ToClass<string>(); }
            set { SetValue("Creator", value); }
        }
        
        /// <summary>
        /// Gets or sets the description.
        /// More information: <see cref="Tags.Content.Description"/>.
        /// </summary>
        public string Description
        {
            // The stored key is "Desc", not "Description". It has to match the descriptor name in
            // GetPackageProperties, or reads and writes will use a key that the property list
            // never reports.
            get { return GetValue("Desc").ToClass<string>(); }
            set { SetValue("Desc", value); }
        }

        /// <summary>
        /// Gets or sets the hyperlink base.
        /// More information: <see cref="Tags.PropertyType.Link"/>.
        /// </summary>
        public string HyperlinkBase
        {
            // The key is spelled "Hyperlinkbase" with a lowercase b. It must stay identical to the
            // descriptor name, so renaming only one of the two would split the property.
            get { return GetValue("Hyperlinkbase").ToClass<string>(); }
            set { SetValue("Hyperlinkbase", value); }
        }

        /// <summary>
        /// Gets or sets the keywords.
        /// More information: <see cref="Tags.Content.Keywords"/>.
        /// </summary>
        public string Keywords
        {
            get { return GetValue("Keywords").ToClass<string>(); }
            set { SetValue("Keywords", value); }
        }
        
        /// <summary>
        /// Gets or sets the language.
        /// More information: <see cref="Tags.Content.Language"/>.
        /// </summary>
        public string Language
        {
            get { return GetValue("Language").ToClass<string>(); }
            set { SetValue("Language", value); }
        }
        
        /// <summary>
        /// Gets or sets the manager.
        /// More information: <see cref="Tags.Person.Manager"/>, <see cref="Tags.Corporate.Manager"/>.
        /// </summary>
        public string Manager
        {
            get { return GetValue("Manager").ToClass<string>(); }
            set { SetValue("Manager", value); }
        }

        /// <summary>
        /// Gets or sets the image bytes of the document thumbnail.
        /// More information: <see cref="Tags.Content.Thumbnail"/>.
        /// </summary>
        public byte[] PreviewPicture
        {
            // Unlike the string properties, this uses ToArray<byte> because the descriptor
            // declares MetadataPropertyType.ByteArray.
            get { return GetValue("PreviewPicture").ToArray<byte>(); }
            set { SetValue("PreviewPicture", value); }
        }
        
        /// <summary>
        /// Gets or sets the subject.
        /// More information: <see cref="Tags.Content.Subject"/>.
        /// </summary>
        public string Subject
        {
            get { return GetValue("Subject").ToClass<string>(); }
            set { SetValue("Subject", value); }
        }
        
        /// <summary>
        /// Gets or sets the template.
        /// More information: <see cref="Tags.Origin.Template"/>.
        /// </summary>
        public string Template
        {
            get { return GetValue("Template").ToClass<string>(); }
            set { SetValue("Template", value); }
        }

        /// <summary>
        /// Gets or sets the datetime of the document creation.
        /// More information: <see cref="Tags.Time.Created"/>.
        /// </summary>
        public DateTime TimeCreated
        {
            // DateTime.MinValue is the fallback handed to ToStruct. Callers should treat MinValue
            // as "no date" because it cannot be told apart from a stored MinValue.
            get { return GetValue("TimeCreated").ToStruct(DateTime.MinValue); }
            set { SetValue("TimeCreated", value); }
        }
        
        /// <summary>
        /// Gets the datetime of the document modification.
        /// More information: <see cref="Tags.Time.Modified"/>.
        /// </summary>
        public DateTime TimeEdited
        {
            // This is read-only here, unlike TimeCreated. It uses the same MinValue fallback.
            get { return GetValue("TimeEdited").ToStruct(DateTime.MinValue); }
        }

        /// <summary>
        /// Gets the datetime of the printing.
        /// More information: <see cref="Tags.Time.Printed"/>.
        /// </summary>
        public DateTime TimePrinted
        {
            get { return GetValue("TimePrinted").ToStruct(DateTime.MinValue); }
        }

        /// <summary>
        /// Gets the datetime of the saving.
        /// More information: <see cref="Tags.Time.Modified"/>.
        /// </summary>
        public DateTime TimeSaved
        {
            get { return GetValue("TimeSaved").ToStruct(DateTime.MinValue); }
        }

        /// <summary>
        /// Gets or sets the title.
        /// More information: <see cref="Tags.Content.Title"/>.
        /// </summary>
        public string Title
        {
            get { return GetValue("Title").ToClass<string>(); }
            set { SetValue("Title", value); }
        }
        
        #endregion

        #region Set Property
        
        /// <summary>
        /// Set string property value.
        /// </summary>
        /// <param name="propertyName">String property name.</param>
        /// <param name="value">String property value.</param>
        public void Set(string propertyName, string value)
        {
            // These overloads take any caller-supplied name and go through TrySetValue, while the
            // typed properties above call SetValue with a fixed key. The overload the compiler
            // picks decides whether a string, bool, double or DateTime is passed.
            TrySetValue(propertyName, value);
        }
        
        /// <summary>
        /// Set boolean property value.
        /// </summary>
        /// <param name="propertyName">Boolean property name.</param>
        /// <param name="value">Boolean property value.</param>
        public void Set(string propertyName, bool value)
        {
            TrySetValue(propertyName, value);
        }
        
        /// <summary>
        /// Set double property value.
        /// </summary>
        /// <param name="propertyName">Double property name.</param>
        /// <param name="value">Double property value.</param>
        public void Set(string propertyName, double value)
        {
            // Integer arguments bind to this double overload, since no integer overload exists.
            TrySetValue(propertyName, value);
        }
        
        /// <summary>
        /// Set <see cref="DateTime"/> property value.
        /// </summary>
        /// <param name="propertyName"><see cref="DateTime"/> property name.</param>
        /// <param name="value"><see cref="DateTime"/> property value.</param>
        public void Set(string propertyName, DateTime value)
        {
            TrySetValue(propertyName, value);
        }
        #endregion

        /// <summary>
        /// Every name yielded here must equal the key string used by the matching property's
        /// GetValue/SetValue. This list is what metadata tools use to find and edit the built-in
        /// properties. Because it is an iterator, each enumeration builds new descriptors, in the
        /// alphabetical order written here.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // AlternateNames shares Tags.Content.Title with Title, so a title tag lookup matches
            // both entries.
            yield return new PropertyDescriptor("AlternateNames", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Title, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("BuildNumberCreated", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Tool.SoftwareVersion, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("BuildNumberEdited", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Tool.SoftwareVersion, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Category", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Type, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Company", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Corporate.Company, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Creator", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Creator, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Desc", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Description, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Hyperlinkbase", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.PropertyType.Link, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Keywords", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Keywords, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Language", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Language, Tags.Document.BuiltIn);
            // Manager is the only entry with two topic tags, so it is found both as a person and
            // as a corporate property.
            yield return new PropertyDescriptor("Manager", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Manager, Tags.Corporate.Manager, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("PreviewPicture", MetadataPropertyType.ByteArray,
                PropertyAccessLevels.Full,
                Tags.Content.Thumbnail, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Subject", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Subject, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Template", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Origin.Template, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("TimeCreated", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Created, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("TimeEdited", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Modified, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("TimePrinted", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Printed, Tags.Document.BuiltIn);
            // TimeSaved carries Tags.Time.Modified, the same tag as TimeEdited, so a search by
            // that tag returns both dates.
            yield return new PropertyDescriptor("TimeSaved", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Modified, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Title", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Title, Tags.Document.BuiltIn);
        }
    }
}
