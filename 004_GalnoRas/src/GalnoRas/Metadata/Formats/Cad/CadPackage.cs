/*
 * Holds the properties of a CAD document as named values in the base package's store. Each public
 * getter reads the value stored under its own name, and the matching internal setter writes it
 * under the same name; the root package's loader calls these setters. The constructor records an
 * access level and places a custom-property collection in the store. FetchKnownPropertyDescriptors
 * describes each key with its type, access level and tag, so its names must stay identical to the
 * ones the getters and setters use.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Cad
{
    /// <summary>
    /// Represents a package of CAD-specific file properties.
    /// </summary>
    [ComVisible(false)]
    public sealed class CadPackage : CustomPackage
    {
        /// <summary>
        /// Used for every editable descriptor in FetchKnownPropertyDescriptors and passed to the
        /// custom-property collection, so built-in and custom properties share one access level.
        /// </summary>
        private readonly PropertyAccessLevels accessLevel;

        internal CadPackage(PropertyAccessLevels accessLevel)
            : base(MetadataType.Cad)
        {
            this.accessLevel = accessLevel;
            // Stored at construction so the CustomProperties getter finds a collection under its
            // key before any loader call; the root package's loader then fills it from the file
            // header.
            this.SetCustomProperties(new CadCustomPropertyPackage(accessLevel));
        }

        /// <summary>
        /// Gets an AutoCAD version number.
        /// </summary>
        public CadAcadVersion AcadVersion
        {
            // The version is stored as an int by SetAcadVersion and cast back to the enum here,
            // with default(int) passed to ToStruct as the fallback argument.
            get { return (CadAcadVersion)this.GetValue("AcadVersion").ToStruct(default(int)); }
        }

        internal void SetAcadVersion(CadAcadVersion value)
        {
            // Cast to int so the stored value matches the Integer type in the AcadVersion
            // descriptor.
            this.SetValue("AcadVersion", (int)value);
        }

        /// <summary>
        /// Gets a height value.
        /// </summary>
        public int Height
        {
            // Height and Width are filled from the loaded drawing's dimensions and follow the same
            // int pattern as AcadVersion.
            get { return this.GetValue("Height").ToStruct(default(int)); }
        }

        internal void SetHeight(int value)
        {
            this.SetValue("Height", value);
        }

        /// <summary>
        /// Gets a width value.
        /// </summary>
        public int Width
        {
            get { return this.GetValue("Width").ToStruct(default(int)); }
        }

        internal void SetWidth(int value)
        {
            this.SetValue("Width", value);
        }

        /// <summary>
        /// Gets a person who created the document.
        /// </summary>
        public string Author
        {
            get { return this.GetValue("Author").ToClass<string>(); }
        }

        internal void SetAuthor(string value)
        {
            this.SetValue("Author", value);
        }

        /// <summary>
        /// Gets comments related to the document.
        /// </summary>
        public string Comments
        {
            get { return this.GetValue("Comments").ToClass<string>(); }
        }

        internal void SetComments(string value)
        {
            this.SetValue("Comments", value);
        }

        /// <summary>
        /// Gets hyperlink base (address string).
        /// </summary>
        public string HyperlinkBase
        {
            get { return this.GetValue("HyperlinkBase").ToClass<string>(); }
        }

        internal void SetHyperlinkBase(string value)
        {
            this.SetValue("HyperlinkBase", value);
        }

        /// <summary>
        /// Gets keywords assigned to the document (comma-delimited).
        /// </summary>
        public string Keywords
        {
            get { return this.GetValue("Keywords").ToClass<string>(); }
        }

        internal void SetKeywords(string value)
        {
            this.SetValue("Keywords", value);
        }

        /// <summary>
        /// Gets name of the last person who modified the document.
        /// </summary>
        public string LastSavedBy
        {
            get { return this.GetValue("LastSavedBy").ToClass<string>(); }
        }

        internal void SetLastSavedBy(string value)
        {
            this.SetValue("LastSavedBy", value);
        }

        /// <summary>
        /// Gets revision number assigned to the document.
        /// </summary>
        public string RevisionNumber
        {
            get { return this.GetValue("RevisionNumber").ToClass<string>(); }
        }

        internal void SetRevisionNumber(string value)
        {
            this.SetValue("RevisionNumber", value);
        }

        /// <summary>
        /// Gets document subject.
        /// </summary>
        public string Subject
        {
            get { return this.GetValue("Subject").ToClass<string>(); }
        }

        internal void SetSubject(string value)
        {
            this.SetValue("Subject", value);
        }

        /// <summary>
        /// Gets document title.
        /// </summary>
        public string Title
        {
            get { return this.GetValue("Title").ToClass<string>(); }
        }

        internal void SetTitle(string value)
        {
            this.SetValue("Title", value);
        }

        /// <summary>
        /// Gets the document creation time.
        /// </summary>
        public DateTime? CreatedDateTime
        {
            // ToStruct<DateTime>() is called without a fallback and yields a nullable DateTime, so
            // an unset date reads as null rather than a default time.
            get { return this.GetValue("CreatedDateTime").ToStruct<DateTime>(); }
        }

        internal void SetCreatedDateTime(DateTime? value)
        {
            // Null is accepted; when saving, the root package writes DateTime.MinValue in place of
            // a null date.
            this.SetValue("CreatedDateTime", value);
        }

        /// <summary>
        /// Gets the document last modification time.
        /// </summary>
        public DateTime? ModifiedDateTime
        {
            get { return this.GetValue("ModifiedDateTime").ToStruct<DateTime>(); }
        }

        internal void SetModifiedDateTime(DateTime? value)
        {
            this.SetValue("ModifiedDateTime", value);
        }

        /// <summary>
        /// Gets Cad custom metadata property collection.
        /// </summary>
        public CadCustomPropertyPackage CustomProperties
        {
            // Returns the collection stored by the constructor; the loader adds header entries to
            // it, and saving writes back only its string-valued entries.
            get { return this.GetValue("CustomProperties").ToClass<CadCustomPropertyPackage>(); }
        }

        /// <summary>
        /// Private, so the collection is set only by the constructor and callers change its
        /// contents, never its instance.
        /// </summary>
        private void SetCustomProperties(CadCustomPropertyPackage value)
        {
            this.SetValue("CustomProperties", value);
        }

        /// <summary>
        /// Gets metadata properties of the package.
        /// </summary>
        /// <returns>Collection of metadata properties.</returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // The descriptors are produced lazily, and a new set is built on each enumeration.
            PropertyAccessLevels access = this.accessLevel;
            // AcadVersion is fixed to Read whatever the package access level. It is described as
            // an Integer, with an interpreter built from the CadAcadVersion type because the
            // stored value is the int cast of that enum.
            yield return new PropertyDescriptor("AcadVersion", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(CadAcadVersion)), Tags.Tool.SoftwareVersion);
            // Height and Width are also fixed to Read, and the root package's save never copies
            // them back into the file header.
            yield return new PropertyDescriptor("Height", MetadataPropertyType.Integer, PropertyAccessLevels.Read, Tags.PropertyType.Measure);
            yield return new PropertyDescriptor("Width", MetadataPropertyType.Integer, PropertyAccessLevels.Read, Tags.PropertyType.Measure);

            // The string properties take the access level given at construction: Read for the DWG
            // root package and Full for the DXF root package.
            yield return new PropertyDescriptor("Author", MetadataPropertyType.String, access, Tags.Person.Creator);
            yield return new PropertyDescriptor("Comments", MetadataPropertyType.String, access, Tags.Content.Comment);
            yield return new PropertyDescriptor("HyperlinkBase", MetadataPropertyType.String, access, Tags.PropertyType.Link);
            yield return new PropertyDescriptor("Keywords", MetadataPropertyType.String, access, Tags.Content.Keywords);
            yield return new PropertyDescriptor("LastSavedBy", MetadataPropertyType.String, access, Tags.Person.Editor);
            yield return new PropertyDescriptor("RevisionNumber", MetadataPropertyType.String, access, Tags.Content.Version);
            yield return new PropertyDescriptor("Subject", MetadataPropertyType.String, access, Tags.Content.Subject);
            yield return new PropertyDescriptor("Title", MetadataPropertyType.String, access, Tags.Content.Title);

            // Both dates use the constructor's access level; a date that is absent or unreadable
            // in the file stays null.
            yield return new PropertyDescriptor("CreatedDateTime", MetadataPropertyType.DateTime, access, Tags.Time.Created);
            yield return new PropertyDescriptor("ModifiedDateTime", MetadataPropertyType.DateTime, access, Tags.Time.Modified);
        }
    }
}
