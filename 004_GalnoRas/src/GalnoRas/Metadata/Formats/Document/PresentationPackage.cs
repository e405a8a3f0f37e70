using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents presentation file format document properties.
    /// </summary>
    /// <remarks>
    /// Provides access to properties supported by presentation file formats, extended by package-specific properties.
    /// Can be customized by adding new or excluding default properties.
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PresentationPackage : DocumentPackage
    {
        /// <summary>
        /// These lowercase keys bind each property to its descriptor in GetDefaultDescriptors.
        /// Several differ from the member names ("createdtime" for CreatedProperty, "appversion"
        /// for VersionProperty), and renaming a string changes the key under which the value is
        /// stored.
        /// </summary>
        private const string ApplicationTemplateProperty = "applicationtemplate";
        private const string AuthorProperty = "author";
        private const string CategoryProperty = "category";
        private const string CommentsProperty = "comments";
        private const string CompanyProperty = "company";
        private const string ContentStatusProperty = "contentstatus";
        private const string ContentTypeProperty = "contenttype";
        private const string CreatedProperty = "createdtime";
        private const string KeywordsProperty = "keywords";
        private const string LastPrintedProperty = "lastprinted";
        private const string LastSavedTimeProperty = "lastsavedtime";
        private const string LastSavedByProperty = "lastsavedby";
        private const string ManagerProperty = "manager";
        private const string NameOfApplicationProperty = "nameofapplication";
        private const string RevisionNumberProperty = "revisionnumber";
        private const string SubjectProperty = "subject";
        private const string TitleProperty = "title";
        private const string VersionProperty = "appversion";
        private const string HyperlinkBaseProperty = "hyperlinkbase";
        private const string PresentationFormatProperty = "presentationformat";
        private const string SharedDocProperty = "shareddoc";
        private const string TotalEditingTimeProperty = "totaleditingtime";

        /// <summary>
        /// Gets or sets the file name of a template that was created with this document and to which the document is attached. Not set if it is a normal document.
        /// </summary>
        /// <value>The file name of a template that was created with this document and to which the document is attached. Not set if it is a normal document.</value>
        public string ApplicationTemplate
        {
            // The value is boxed to object for SetValue; the getter converts back with
            // ToClass<string>, so the stored value must be string-compatible.
            get { return this.GetValue(ApplicationTemplateProperty).ToClass<string>(); }
            set { this.SetValue(ApplicationTemplateProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        /// <value>The author.</value>
        public string Author
        {
            get { return this.GetValue(AuthorProperty).ToClass<string>(); }
            set { this.SetValue(AuthorProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the category. Optional.
        /// </summary>
        /// <value>The category. Optional.</value>
        public string Category
        {
            get { return this.GetValue(CategoryProperty).ToClass<string>(); }
            set { this.SetValue(CategoryProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>The comments.</value>
        public string Comments
        {
            get { return this.GetValue(CommentsProperty).ToClass<string>(); }
            set { this.SetValue(CommentsProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the company. Optional.
        /// </summary>
        /// <value>The company.</value>
        public string Company
        {
            get { return this.GetValue(CompanyProperty).ToClass<string>(); }
            set { this.SetValue(CompanyProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the content status. Optional.
        /// </summary>
        /// <value>The content status.</value>
        public string ContentStatus
        {
            get { return this.GetValue(ContentStatusProperty).ToClass<string>(); }
            set { this.SetValue(ContentStatusProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>The type of the content.</value>
        public string ContentType
        {
            get { return this.GetValue(ContentTypeProperty).ToClass<string>(); }
            set { this.SetValue(ContentTypeProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the created date. The creation date of the presentation.
        /// </summary>
        /// <value>The date. The creation date of the presentation.</value>
        public DateTime CreatedTime
        {
            // DateTime.MinValue is passed as the fallback to ToStruct, so callers compare against
            // it to tell an unset creation date from a real one.
            get { return this.GetValue(CreatedProperty).ToStruct<DateTime>(DateTime.MinValue); }
            set { this.SetValue(CreatedProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the keywords.
        /// </summary>
        /// <value>The keywords.</value>
        public string Keywords
        {
            get { return this.GetValue(KeywordsProperty).ToClass<string>(); }
            set { this.SetValue(KeywordsProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the last printed date. The date that the presentation was last printed.
        /// </summary>
        /// <value>The date. The date that the presentation was last printed.</value>
        public DateTime LastPrintedDate
        {
            // Shares the DateTime.MinValue fallback used by CreatedTime, so an unprinted
            // presentation and an unset value read the same.
            get { return this.GetValue(LastPrintedProperty).ToStruct<DateTime>(DateTime.MinValue); }
            set { this.SetValue(LastPrintedProperty, (object)value); }
        }

        /// <summary>
        /// Gets the last saved time.
        /// </summary>
        /// <value>The last saved time.</value>
        public DateTime LastSavedTime
        {
            // Getter only; the matching descriptor is tagged ReadOnly and has no access level.
            get { return this.GetValue(LastSavedTimeProperty).ToStruct<DateTime>(DateTime.MinValue); }
        }

        /// <summary>
        /// Gets or sets the last saved by.
        /// </summary>
        /// <value>The last saved by.</value>
        public string LastSavedBy
        {
            get { return this.GetValue(LastSavedByProperty).ToClass<string>(); }
            set { this.SetValue(LastSavedByProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the manager. Optional.
        /// </summary>
        /// <value>The manager.</value>
        public string Manager
        {
            get { return this.GetValue(ManagerProperty).ToClass<string>(); }
            set { this.SetValue(ManagerProperty, (object)value); }
        }

        /// <summary>
        /// Gets the name of application which created presentation.
        /// </summary>
        /// <value>
        /// The name of the application.
        /// </value>
        public string NameOfApplication
        {
            // Getter only, matching the ReadOnly descriptor for "nameofapplication".
            get { return this.GetValue(NameOfApplicationProperty).ToClass<string>(); }
        }

        /// <summary>
        /// Gets or sets the revision number.
        /// </summary>
        /// <value>
        /// The revision number.
        /// </value>
        public int RevisionNumber
        {
            // 0 is the fallback passed to ToStruct, so an absent revision number reads as 0.
            get { return this.GetValue(RevisionNumberProperty).ToStruct<int>(0); }
            set { this.SetValue(RevisionNumberProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        public string Subject
        {
            get { return this.GetValue(SubjectProperty).ToClass<string>(); }
            set { this.SetValue(SubjectProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the title of the presentation.
        /// </summary>
        /// <value>The title of the presentation.</value>
        public string Title
        {
            get { return this.GetValue(TitleProperty).ToClass<string>(); }
            set { this.SetValue(TitleProperty, (object)value); }
        }

        /// <summary>
        /// Gets the version of an application.
        /// </summary>
        /// <value>
        /// The version of an application.
        /// </value>
        public string Version
        {
            // Getter only; backed by the "appversion" key, not "version", and tagged
            // Tool.SoftwareVersion.
            get { return this.GetValue(VersionProperty).ToClass<string>(); }
        }

        /// <summary>
        /// Gets or sets the hyperlink base.
        /// </summary>
        /// <value>
        /// The hyperlink base.
        /// </value>
        public string HyperlinkBase
        {
            get { return this.GetValue(HyperlinkBaseProperty).ToClass<string>(); }
            set { this.SetValue(HyperlinkBaseProperty, (object)value); }
        }

        /// <summary>
        /// Gets the format of presentation.
        /// </summary>
        /// <value>The format of presentation.</value>
        public string PresentationFormat
        {
            // Getter only; the descriptor shares Tags.Content.Type with category and contenttype.
            get { return this.GetValue(PresentationFormatProperty).ToClass<string>(); }
        }

        /// <summary>
        /// Gets or sets the shared docs.
        /// </summary>
        /// <value>
        /// The shared docs.
        /// </value>
        public bool SharedDoc
        {
            // false is the fallback passed to ToStruct, so an absent value reads the same as an
            // explicit false.
            get { return this.GetValue(SharedDocProperty).ToStruct<bool>(false); }
            set { this.SetValue(SharedDocProperty, (object)value); }
        }

        /// <summary>
        /// Gets or sets the total editing time.
        /// </summary>
        /// <value>
        /// The total editing time.
        /// </value>
        public TimeSpan TotalEditingTime
        {
            // TimeSpan.Zero is the fallback passed to ToStruct, so an absent editing time reads as
            // zero.
            get { return this.GetValue(TotalEditingTimeProperty).ToStruct<TimeSpan>(TimeSpan.Zero); }
            set { this.SetValue(TotalEditingTimeProperty, (object)value); }
        }

        /// <summary>
        /// Sets the value for a <see cref="PropertyDescriptor"/> with a string value.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        public void Set(string propertyName, string value)
        {
            // Every Set overload boxes its argument and shares one TrySetValue path, so the
            // overload picked decides the runtime type stored. Pass the type the descriptor
            // declares, e.g. an int for "revisionnumber", which is declared Integer.
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Sets the value for a <see cref="PropertyDescriptor"/> with a boolean value.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        public void Set(string propertyName, bool value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Sets the value for a <see cref="PropertyDescriptor"/> with a DateTime value.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        public void Set(string propertyName, DateTime value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Sets the value for a <see cref="PropertyDescriptor"/> with an int value.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        public void Set(string propertyName, int value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Sets the value for a <see cref="PropertyDescriptor"/> with a double value.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        public void Set(string propertyName, double value)
        {
            // No default descriptor in this class is declared with a floating-point type, so this
            // overload serves names outside the default list.
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Internal counterpart of the public Set overloads for TimeSpan values, which keeps that
        /// overload off the public surface.
        /// </summary>
        internal void SetTimeSpan(string propertyName, TimeSpan value)
        {
            this.TrySetValue(propertyName, (object)value);
        }

        /// <summary>
        /// Runs as an iterator, so descriptors are built lazily and every enumeration creates new
        /// instances. Each key here must be the same constant the matching property reads and
        /// writes; a descriptor whose key no property uses, or a property with no descriptor,
        /// leaves the two out of step.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor(
                    ApplicationTemplateProperty, MetadataPropertyType.String, PropertyAccessLevels.Full,
                    Tags.Origin.Template, Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    AuthorProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Creator,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    CategoryProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Type,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    CommentsProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Comment,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    CompanyProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Corporate.Company,
                    Tags.Document.BuiltIn);

            // Tagged with both Content.Status and Content.Type, so a search by Content.Type also
            // returns this entry, alongside category, contenttype and presentationformat.
            yield return new PropertyDescriptor(
                    ContentStatusProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Status,
                    Tags.Content.Type, Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    ContentTypeProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Type,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    CreatedProperty, MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Created,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    KeywordsProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Keywords,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    LastPrintedProperty, MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Printed,
                    Tags.Document.BuiltIn);

            // The four read-only entries (lastsavedtime, nameofapplication, appversion,
            // presentationformat) use the shorter constructor that takes no data type or access
            // level and carry Tags.Document.ReadOnly. Their properties likewise expose only a
            // getter, so adding a setter means changing the descriptor too.
            yield return new PropertyDescriptor(
                    LastSavedTimeProperty, Tags.Time.Modified,
                    Tags.Document.BuiltIn, Tags.Document.ReadOnly);

            yield return new PropertyDescriptor(
                    LastSavedByProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Editor,
                    Tags.Document.BuiltIn);

            // Carries both Person.Manager and Corporate.Manager, so it is found under either tag
            // group.
            yield return new PropertyDescriptor(
                    ManagerProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Manager,
                    Tags.Corporate.Manager, Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    NameOfApplicationProperty, Tags.Tool.Software,
                    Tags.Document.BuiltIn, Tags.Document.ReadOnly);

            // Declared Integer, matching the int read by RevisionNumber.
            yield return new PropertyDescriptor(
                    RevisionNumberProperty, MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.Content.Version,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    SubjectProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Subject,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    TitleProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Title,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    VersionProperty, Tags.Tool.SoftwareVersion,
                    Tags.Document.BuiltIn, Tags.Document.ReadOnly);

            // Tagged PropertyType.Link, not a content tag.
            yield return new PropertyDescriptor(
                    HyperlinkBaseProperty, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.PropertyType.Link,
                    Tags.Document.BuiltIn);

            yield return new PropertyDescriptor(
                    PresentationFormatProperty, Tags.Content.Type,
                    Tags.Document.BuiltIn, Tags.Document.ReadOnly);

            // The only entry with no category tag besides Tags.Document.BuiltIn, so tag searches
            // reach it only through BuiltIn.
            yield return new PropertyDescriptor(
                    SharedDocProperty, MetadataPropertyType.Boolean, PropertyAccessLevels.Full,
                    Tags.Document.BuiltIn);

            // Declared as MetadataPropertyType.TimeSpan; no public Set overload takes a TimeSpan,
            // so outside callers change it through TotalEditingTime.
            yield return new PropertyDescriptor(
                    TotalEditingTimeProperty, MetadataPropertyType.TimeSpan, PropertyAccessLevels.Full, Tags.Time.TotalEditingTime,
                    Tags.Document.BuiltIn);
        }
    }
}
