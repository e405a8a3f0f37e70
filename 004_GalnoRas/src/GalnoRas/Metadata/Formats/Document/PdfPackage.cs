using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a well-known PDF package.
    /// </summary>
    [ComVisible(false)]
    public class PdfPackage : DocumentPackage
    {
        /// <summary>
        /// Gets or sets the name of the person who created the document.
        /// </summary>
        public string Author
        {
            // The key "author" must match the descriptor name in GetPropertyDescriptors. The same
            // holds for every key used by the properties below.
            get { return GetValue("author").ToClass<string>(); }
            set { SetValue("author", value); }
        }

        /// <summary>
        /// Gets or sets the date and time the document was created.
        /// </summary>
        public DateTime? CreatedDate
        {
            // Declared DateTime? to match the DateTime descriptor for "creationdate", so an absent
            // date can be represented.
            get { return GetValue("creationdate").ToStruct<DateTime>(); }
            set { SetValue("creationdate", value); }
        }

        /// <summary>
        /// Gets or sets the name of the application (for example, Word) that created the document.
        /// </summary>
        public string Creator
        {
            get { return GetValue("creator").ToClass<string>(); }
            set { SetValue("creator", value); }
        }

        /// <summary>
        /// Gets or sets keywords associated with the document.
        /// </summary>
        public string Keywords
        {
            get { return GetValue("keywords").ToClass<string>(); }
            set { SetValue("keywords", value); }
        }

        /// <summary>
        /// Gets or sets the date and time the document was most recently modified.
        /// </summary>
        public DateTime? ModifiedDate
        {
            get { return GetValue("moddate").ToStruct<DateTime>(); }
            set { SetValue("moddate", value); }
        }

        /// <summary>
        /// Gets or sets the name of the application (for example, Acrobat Distiller) that converted the document from its native format.
        /// </summary>
        public string Producer
        {
            get { return GetValue("producer").ToClass<string>(); }
            set { SetValue("producer", value); }
        }

        /// <summary>
        /// Gets or sets the subject of the document.
        /// </summary>
        public string Subject
        {
            get { return GetValue("subject").ToClass<string>(); }
            set { SetValue("subject", value); }
        }

        /// <summary>
        /// Gets or sets the document's title.
        /// </summary>
        public string Title
        {
            get { return GetValue("title").ToClass<string>(); }
            set { SetValue("title", value); }
        }

        /// <summary>
        /// Gets or sets the status of the document trapping, which controls whether trap
        /// information has been added to the document.
        /// </summary>
        public bool? TrappedFlag
        {
            // "trapped" is the only Boolean descriptor, so this is the only nullable bool property
            // here.
            get { return GetValue("trapped").ToStruct<bool>(); }
            set { SetValue("trapped", value); }
        }

        /// <summary>
        /// Sets the value of the property with specified name.
        /// </summary>
        /// <param name="propertyName">Name of the property to set.</param>
        /// <param name="value">Value to set.</param>
        public void Set(string propertyName, string value)
        {
            // The name is not checked here. Whether it matches one of the descriptors below is
            // left to TrySetValue, and the value always arrives as a string.
            TrySetValue(propertyName, value);
        }

        /// <summary>
        /// This set of descriptors defines which keys the getters and setters can use. All are
        /// fully editable and tagged BuiltIn. Renaming a key here without renaming its property
        /// breaks that property.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("author", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Creator, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("creationdate", MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Created, Tags.Document.BuiltIn);
            // Both "creator" and "producer" carry Tags.Tool.Software, so a search by that tag
            // returns both.
            yield return new PropertyDescriptor("creator", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Tool.Software, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("keywords", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Keywords, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("moddate", MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Modified, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("producer", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Tool.Software, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("subject", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Subject, Tags.Document.BuiltIn);
            yield return new PropertyDescriptor("title", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Title, Tags.Document.BuiltIn);
            // "trapped" has no category tag besides BuiltIn, so tag searches by content, time,
            // person or tool never return it.
            yield return new PropertyDescriptor("trapped", MetadataPropertyType.Boolean, PropertyAccessLevels.Full, Tags.Document.BuiltIn);
        }
    }
}
