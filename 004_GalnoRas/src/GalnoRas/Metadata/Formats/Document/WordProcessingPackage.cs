/*
 * Exposes the built-in properties of a Word processing document as typed C# properties over string
 * keys held by the DocumentPackage base. Each getter reads a key through GetValue and converts it
 * with ToClass, ToStruct or ToArray, so text and arrays come back as references and numbers, dates
 * and flags as nullable structs. Each setter casts its value to object and stores it with SetValue
 * under the same key. Five Set overloads let callers write any key by name through TrySetValue
 * instead. FetchKnownPropertyDescriptors names every key the accessors use, with its value type,
 * access level and tags, so renaming a key means editing both places to keep them aligned.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents document properties package of Microsoft Word document.
    /// </summary>
    [ComVisible(false)]
    public class WordProcessingPackage : DocumentPackage
    {
        /// <summary>
        /// The key "Author" is a literal that is repeated in the getter, the setter and its
        /// descriptor entry, and the same pattern holds for every accessor below.
        /// </summary>
        public String Author
        {
            get { return GetValue("Author").ToClass<String>(); }
            set { SetValue("Author", (object)value); }
        }

        /// <summary>
        /// Only a getter is exposed. The stored key is "Bytes", not the property name, and its
        /// descriptor tags it as a Statistic measure, like Words and Pages.
        /// </summary>
        public int? BytesInDocument
        {
            get { return GetValue("Bytes").ToStruct<int>(); }
        }

        public string Category
        {
            get { return GetValue("Category").ToClass<String>(); }
            set { SetValue("Category", (object)value); }
        }

        public string Comments
        {
            get { return GetValue("Comments").ToClass<String>(); }
            set { SetValue("Comments", (object)value); }
        }

        public string Company
        {
            get { return GetValue("Company").ToClass<String>(); }
            set { SetValue("Company", (object)value); }
        }

        public string ContentStatus
        {
            get { return GetValue("ContentStatus").ToClass<String>(); }
            set { SetValue("ContentStatus", (object)value); }
        }

        public string ContentType
        {
            get { return GetValue("ContentType").ToClass<String>(); }
            set { SetValue("ContentType", (object)value); }
        }

        /// <summary>
        /// Stored under "CreateTime", not "CreatedTime". Assigning null converts the empty
        /// DateTime? to a null object reference, so SetValue receives null rather than a default
        /// date. This key's descriptor is the only one tagged Tags.Document.OnlyUpdate.
        /// </summary>
        public DateTime? CreatedTime
        {
            get { return GetValue("CreateTime").ToStruct<DateTime>(); }
            set { SetValue("CreateTime", (object)value); }
        }

        public string HyperlinkBase
        {
            get { return GetValue("HyperlinkBase").ToClass<String>(); }
            set { SetValue("HyperlinkBase", (object)value); }
        }

        public string Keywords
        {
            get { return GetValue("Keywords").ToClass<String>(); }
            set { SetValue("Keywords", (object)value); }
        }

        public string Subject
        {
            get { return GetValue("Subject").ToClass<String>(); }
            set { SetValue("Subject", (object)value); }
        }

        public string Template
        {
            get { return GetValue("Template").ToClass<String>(); }
            set { SetValue("Template", (object)value); }
        }

        /// <summary>
        /// Stored under "LastPrinted", and a null assignment reaches SetValue as a null reference,
        /// as with CreatedTime.
        /// </summary>
        public DateTime? LastPrintedDate
        {
            get { return GetValue("LastPrinted").ToStruct<DateTime>(); }
            set { SetValue("LastPrinted", (object)value); }
        }

        public string LastSavedBy
        {
            get { return GetValue("LastSavedBy").ToClass<String>(); }
            set { SetValue("LastSavedBy", (object)value); }
        }

        public DateTime? LastSavedTime
        {
            get { return GetValue("LastSavedTime").ToStruct<DateTime>(); }
            set { SetValue("LastSavedTime", (object)value); }
        }

        public string Manager
        {
            get { return GetValue("Manager").ToClass<String>(); }
            set { SetValue("Manager", (object)value); }
        }

        /// <summary>
        /// Getter only. The key matches the property name and is tagged Tags.Tool.Software.
        /// </summary>
        public string NameOfApplication
        {
            get { return GetValue("NameOfApplication").ToClass<String>(); }
        }

        public int? RevisionNumber
        {
            get { return GetValue("RevisionNumber").ToStruct<int>(); }
            set { SetValue("RevisionNumber", (object)value); }
        }

        /// <summary>
        /// Getter only. Its descriptor tags it Tags.Tool.SoftwareVersion, which keeps it apart from
        /// RevisionNumber, whose tag is Tags.Content.Version.
        /// </summary>
        public int? Version
        {
            get { return GetValue("Version").ToStruct<int>(); }
        }

        public int? TotalEditingTime
        {
            get { return GetValue("TotalEditingTime").ToStruct<int>(); }
            set { SetValue("TotalEditingTime", (object)value); }
        }

        public string Title
        {
            get { return GetValue("Title").ToClass<String>(); }
            set { SetValue("Title", (object)value); }
        }

        /// <summary>
        /// A nullable bool, so a caller has three cases to handle: true, false or null.
        /// </summary>
        public bool? LinksUpToDate
        {
            get { return GetValue("LinksUpToDate").ToStruct<bool>(); }
            set { SetValue("LinksUpToDate", (object)value); }
        }

        /// <summary>
        /// Converted with ToArray into a string array. No setter is exposed, and its descriptor
        /// gives it PropertyAccessLevels.Read and the ReadOnly tag.
        /// </summary>
        public string[] TitlesOfParts
        {
            get { return GetValue("TitlesOfParts").ToArray<string>(); }
        }


        #region Inner feature: statistic properties

        /// <summary>
        /// The Words and Pages statistics have no public property. Internal callers reach those
        /// keys through these two methods, each returning an int? that may be null.
        /// </summary>
        internal int? GetWordCount()
        {
            return GetValue("Words").ToStruct<int>();
        }

        internal int? GetPageCount()
        {
            return GetValue("Pages").ToStruct<int>();
        }

        #endregion


        /// <summary>
        /// The typed setters above use SetValue with fixed keys, but these overloads send any
        /// caller-chosen key to TrySetValue. The overload chosen at compile time fixes the boxed
        /// runtime type: Set("RevisionNumber", 3) boxes an int, while Set("RevisionNumber", 3.0)
        /// boxes a double.
        /// </summary>
        public void Set(string propertyName, string value) { TrySetValue(propertyName, (object)value); }
        public void Set(string propertyName, bool value) { TrySetValue(propertyName, (object)value); }
        public void Set(string propertyName, DateTime value) { TrySetValue(propertyName, (object)value); }
        public void Set(string propertyName, int value) { TrySetValue(propertyName, (object)value); }
        public void Set(string propertyName, double value) { TrySetValue(propertyName, (object)value); }


        /// <summary>
        /// This method is an iterator, so the descriptors are built lazily and every enumeration
        /// creates new PropertyDescriptor objects. Each entry gives the stored key, then its
        /// MetadataPropertyType and PropertyAccessLevels, then a list of tags. All entries carry
        /// Tags.Document.BuiltIn.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor(
                "Author", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Creator, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Bytes", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.PropertyType.Measure, Tags.Document.Statistic, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Category", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Type, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Comments", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Comment, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Company", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Corporate.Company, Tags.Document.BuiltIn);
            // Tagged both Content.Status and Content.Type, so it turns up when filtering by either
            // tag. LinksUpToDate also carries Content.Status.
            yield return new PropertyDescriptor(
                "ContentStatus", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Status, Tags.Content.Type, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "ContentType", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Type, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "CreateTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Created, Tags.Document.BuiltIn, Tags.Document.OnlyUpdate);
            yield return new PropertyDescriptor(
                "HyperlinkBase", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.PropertyType.Link, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Keywords", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Keywords, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Subject", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Subject, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Template", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Origin.Template, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "LastPrinted", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Printed, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "LastSavedBy", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Editor, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "LastSavedTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Modified, Tags.Document.BuiltIn);
            // The only entry tagged under both Person and Corporate.
            yield return new PropertyDescriptor(
                "Manager", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Manager, Tags.Corporate.Manager, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "NameOfApplication", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Tool.Software, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "RevisionNumber", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.Content.Version, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Version", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.Tool.SoftwareVersion, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "TotalEditingTime", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.Time.TotalEditingTime, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Title", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Title, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "LinksUpToDate", MetadataPropertyType.Boolean, PropertyAccessLevels.Full,
                Tags.Content.Status, Tags.Document.BuiltIn);
            // This is the only entry with PropertyAccessLevels.Read, and every other entry that
            // states an access level uses Full.
            yield return new PropertyDescriptor(
                "TitlesOfParts", MetadataPropertyType.StringArray, PropertyAccessLevels.Read,
                Tags.Content.TableOfContents, Tags.Document.BuiltIn, Tags.Document.ReadOnly);
            // Words, Pages, Characters, CharactersWithSpaces, Lines and Paragraphs share the
            // Measure and Statistic tags of Bytes. Only Words and Pages are read in this class,
            // through GetWordCount and GetPageCount.
            yield return new PropertyDescriptor(
                "Words", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.PropertyType.Measure, Tags.Document.Statistic, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Pages", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.PropertyType.Measure, Tags.Document.Statistic, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Characters", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.PropertyType.Measure, Tags.Document.Statistic, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "CharactersWithSpaces", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.PropertyType.Measure, Tags.Document.Statistic, Tags.Document.BuiltIn);
            // Uses the constructor overload that takes only a key and tags, so no value type or
            // access level is given. Like Security below, it is tagged ReadOnly and has no
            // accessor here.
            yield return new PropertyDescriptor(
                "HeadingPairs",
                Tags.Document.BuiltIn, Tags.Document.ReadOnly);
            yield return new PropertyDescriptor(
                "Lines", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.PropertyType.Measure, Tags.Document.Statistic, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Paragraphs", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.PropertyType.Measure, Tags.Document.Statistic, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor(
                "Security",
                Tags.Document.BuiltIn, Tags.Document.ReadOnly);
        }
    }
}
