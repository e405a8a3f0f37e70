/*
 * Exposes a project document's metadata as typed properties and describes which named properties
 * it knows. Each property getter reads through GetValue under its own name and converts with
 * ToClass or ToStruct. Each setter passes the value to SetValue as an object.
 * FetchKnownPropertyDescriptors lists the fixed set of named descriptors, each with a type, an
 * access level and tags. CreateProperty adds a descriptor on first sight for any name missing from
 * GetDescriptors(), using CachedDocumentReader.HasEntry to decide whether it is tagged as built
 * in, and then defers to the base class.
 */
using System;
using System.Collections.Generic;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents Project file package.
    /// </summary>
    /// <remarks>
    /// https://fileformats.fandom.com/wiki/Microsoft_Project
    /// </remarks>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ProjectManagementPackage : DocumentPackage
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Author document property.
        /// </summary>
        public string Author
        {
            // The key passed to GetValue comes from nameof, so it is the property's own name and
            // must stay equal to the matching descriptor name in FetchKnownPropertyDescriptors;
            // renaming only the property would change the key it reads and writes.
            get => GetValue(nameof(Author)).ToClass<string>();
            // Casting to object makes the call bind to a SetValue overload that takes object,
            // whatever typed overloads exist; every setter in this class follows the same pattern.
            set => SetValue(nameof(Author), (object)value);
        }

        /// <summary>
        /// Gets or sets the Category document property.
        /// </summary>
        public string Category
        {
            get => GetValue(nameof(Category)).ToClass<string>();
            set => SetValue(nameof(Category), (object)value);
        }

        /// <summary>
        /// Gets or sets the Comments document property.
        /// </summary>
        public string Comments
        {
            get => GetValue(nameof(Comments)).ToClass<string>();
            set => SetValue(nameof(Comments), (object)value);
        }

        /// <summary>
        /// Gets or sets the Company document property.
        /// </summary>
        public string Company
        {
            get => GetValue(nameof(Company)).ToClass<string>();
            set => SetValue(nameof(Company), (object)value);
        }

        /// <summary>
        /// Gets or sets the CreationDate document property.
        /// </summary>
        public DateTime CreationDate
        {
            // ToStruct is given DateTime.MinValue as its default argument; LastSaved and
            // LastPrinted pass the same value, while Revision and SaveVersion pass 0 and Guid
            // passes Guid.Empty.
            get => GetValue(nameof(CreationDate)).ToStruct(DateTime.MinValue);
            set => SetValue(nameof(CreationDate), (object)value);
        }

        /// <summary>
        /// Gets or sets the HyperlinkBase document property.
        /// </summary>
        public string HyperlinkBase
        {
            get => GetValue(nameof(HyperlinkBase)).ToClass<string>();
            set => SetValue(nameof(HyperlinkBase), (object)value);
        }

        /// <summary>
        /// Gets or sets the Keywords document property.
        /// </summary>
        public string Keywords
        {
            get => GetValue(nameof(Keywords)).ToClass<string>();
            set => SetValue(nameof(Keywords), (object)value);
        }

        /// <summary>
        /// Gets or sets the LastAuthor document property.
        /// </summary>
        public string LastAuthor
        {
            get => GetValue(nameof(LastAuthor)).ToClass<string>();
            set => SetValue(nameof(LastAuthor), (object)value);
        }

        /// <summary>
        /// Gets or sets the Revision document property.
        /// </summary>
        public int Revision
        {
            // The Integer type declared for the Revision descriptor matches the int conversion
            // done here.
            get => GetValue(nameof(Revision)).ToStruct(0);
            set => SetValue(nameof(Revision), (object)value);
        }

        /// <summary>
        /// Gets or sets the Subject document property.
        /// </summary>
        public string Subject
        {
            get => GetValue(nameof(Subject)).ToClass<string>();
            set => SetValue(nameof(Subject), (object)value);
        }

        /// <summary>
        /// Gets or sets the Title document property.
        /// </summary>
        public string Title
        {
            get => GetValue(nameof(Title)).ToClass<string>();
            set => SetValue(nameof(Title), (object)value);
        }

        /// <summary>
        /// Gets or sets the Template document property.
        /// </summary>
        public string Template
        {
            get => GetValue(nameof(Template)).ToClass<string>();
            set => SetValue(nameof(Template), (object)value);
        }

        /// <summary>
        /// Gets or sets the Manager document property.
        /// </summary>
        public string Manager
        {
            get => GetValue(nameof(Manager)).ToClass<string>();
            set => SetValue(nameof(Manager), (object)value);
        }

        /// <summary>
        /// Gets or sets the LastSaved document property.
        /// </summary>
        public DateTime LastSaved
        {
            get => GetValue(nameof(LastSaved)).ToStruct(DateTime.MinValue);
            set => SetValue(nameof(LastSaved), (object)value);
        }

        /// <summary>
        /// Gets the SaveVersion document property.
        /// </summary>
        public int SaveVersion => GetValue(nameof(SaveVersion)).ToStruct(0);

        /// <summary>
        /// Gets or sets the LastPrinted document property.
        /// </summary>
        public DateTime LastPrinted
        {
            get => GetValue(nameof(LastPrinted)).ToStruct(DateTime.MinValue);
            set => SetValue(nameof(LastPrinted), (object)value);
        }

        /// <summary>
        /// Gets or sets the Guid document property.
        /// </summary>
        public Guid Guid
        {
            // Guid names both this property and its type; in the getter, Guid.Empty binds to the
            // System.Guid static field, not to the property.
            get => GetValue(nameof(Guid)).ToStruct(Guid.Empty);
            set => SetValue(nameof(Guid), (object)value);
        }

        #endregion

        /// <summary>
        /// Set document property using strong-typed string value.
        /// </summary>
        /// <param name="propertyName">Built-in property name.</param>
        /// <param name="value">New value.</param>
        public void Set(string propertyName, string value)
        {
            // Each Set overload forwards to TrySetValue with a fixed value type, so these
            // overloads accept only string, double, bool, DateTime or int; the property name is
            // not checked here.
            TrySetValue(propertyName, value);
        }

        /// <summary>
        /// Set document property using strong-typed double value.
        /// </summary>
        /// <param name="propertyName">Built-in property name.</param>
        /// <param name="value">New value.</param>
        public void Set(string propertyName, double value)
        {
            TrySetValue(propertyName, value);
        }

        /// <summary>
        /// Set document property using strong-typed boolean value.
        /// </summary>
        /// <param name="propertyName">Built-in property name.</param>
        /// <param name="value">New value.</param>
        public void Set(string propertyName, bool value)
        {
            TrySetValue(propertyName, value);
        }

        /// <summary>
        /// Set document property using strong-typed DateTime value.
        /// </summary>
        /// <param name="propertyName">Built-in property name.</param>
        /// <param name="value">New value.</param>
        public void Set(string propertyName, DateTime value)
        {
            TrySetValue(propertyName, value);
        }

        /// <summary>
        /// Set document property using strong-typed int value.
        /// </summary>
        /// <param name="propertyName">Built-in property name.</param>
        /// <param name="value">New value.</param>
        public void Set(string propertyName, int value)
        {
            TrySetValue(propertyName, value);
        }

        /// <summary>
        /// Makes sure a descriptor exists for name before the base class builds the property, so
        /// names outside the known list can still be created.
        /// </summary>
        internal override MetadataProperty CreateProperty(string name, PropertyValue value)
        {
            // Registration happens at most once per name; a later call with the same name keeps
            // the first descriptor, including the type taken from the first value, even if
            // value.Type now differs.
            if (!GetDescriptors().ContainsKey(name))
            {
                // A name the reader reports as one of its entries gets the BuiltIn tag; any other
                // name, for example a custom "Foo", gets a descriptor typed from value.Type with
                // no tags.
                if (CachedDocumentReader.HasEntry(name))
                {
                    // Access is Full in both branches, so a property registered here is writable
                    // whether or not the reader knows the name.
                    GetDescriptors().Add(name,
                        new PropertyDescriptor(name, value.Type, PropertyAccessLevels.Full,
                            Tags.Document.BuiltIn));
                }
                else
                {
                    GetDescriptors().Add(name,
                        new PropertyDescriptor(name, value.Type, PropertyAccessLevels.Full, Array.Empty<PropertyTag>()));
                }
            }

            // The base call runs after registration, so the descriptor for name is already in the
            // dictionary when it executes.
            return base.CreateProperty(name, value);
        }

        /// <summary>
        /// The iterator builds new descriptors each time the sequence is enumerated, in the order
        /// listed. Every entry carries Tags.Document.BuiltIn. Each entry with Full access has a
        /// matching settable property above. SaveVersion, Uid and the entries from TimescaleStart
        /// onward have Read access.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Descriptor names must equal the nameof keys the properties use, for example "Author"
            // here and nameof(Author) in the Author property.
            yield return new PropertyDescriptor("Author", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Creator, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Category", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Type, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Comments", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Comment, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Company", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Corporate.Company, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("CreationDate", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Created, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("HyperlinkBase", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.PropertyType.Link, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Keywords", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Keywords, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("LastAuthor", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Editor, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Revision", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                Tags.Content.Version, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Subject", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Subject, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Title", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Title, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Template", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Origin.Template, Tags.Document.BuiltIn);
            // Manager is the only entry with two semantic tags besides BuiltIn, one for a person
            // and one for a corporate role.
            yield return new PropertyDescriptor("Manager", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Manager, Tags.Corporate.Manager, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("LastSaved", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Modified, Tags.Document.BuiltIn);
            // Read access here matches the getter-only SaveVersion property.
            yield return new PropertyDescriptor("SaveVersion", MetadataPropertyType.Integer, PropertyAccessLevels.Read,
                Tags.Tool.SoftwareVersion, Tags.Document.BuiltIn);
            // Uid has no typed property on this class and is Read only; it shares the Identifier
            // tag with Guid.
            yield return new PropertyDescriptor("Uid", MetadataPropertyType.String, PropertyAccessLevels.Read,
                Tags.PropertyType.Identifier, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("LastPrinted", MetadataPropertyType.DateTime, PropertyAccessLevels.Full,
                Tags.Time.Printed, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("Guid", MetadataPropertyType.Guid, PropertyAccessLevels.Full,
                Tags.PropertyType.Identifier, Tags.Document.BuiltIn);
            // From here to the end, every entry has Read access, only the BuiltIn tag and no typed
            // property on this class.
            yield return new PropertyDescriptor("TimescaleStart", MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("TimescaleFinish", MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("StartDate", MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("CurrentDate", MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("FinishDate", MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            // ExtendedCreationDate is a separate Read-only entry, distinct from the Full-access
            // CreationDate that the CreationDate property reads and writes.
            yield return new PropertyDescriptor("ExtendedCreationDate", MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("CustomDateFormat", MetadataPropertyType.String, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("DefaultStartTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("DefaultFinishTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("AdminProject", MetadataPropertyType.Boolean, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("KeepTaskOnNearestWorkingTimeWhenMadeAutoScheduled",
                MetadataPropertyType.Boolean, PropertyAccessLevels.Read, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("ShowProjectSummaryTask", MetadataPropertyType.Boolean, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("ProjectExternallyEdited", MetadataPropertyType.Boolean, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("MicrosoftProjectServerURL", MetadataPropertyType.Boolean, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("ActualsInSync", MetadataPropertyType.Boolean, PropertyAccessLevels.Read,
                Tags.Document.BuiltIn);
        }
    }
}
