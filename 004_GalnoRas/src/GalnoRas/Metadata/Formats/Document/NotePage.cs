using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a package dedicated to storing metadata of a individual page in a notebook.
    /// </summary>
    public class NotePage : CustomPackage
    {
        /// <summary>
        /// Gets person who owns the page.
        /// </summary>
        public string Author
        {
            get
            {
                return this.GetValue("PageAuthor").ToClass<string>();
            }
        }

        internal void SetAuthor(string author)
        {
            this.SetValue("PageAuthor", (object)author);
        }

        /// <summary>
        /// Gets page title.
        /// </summary>
        public string Title
        {
            get
            {
                return this.GetValue("PageTitle").ToClass<string>();
            }
        }

        internal void SetTitle(string title)
        {
            this.SetValue("PageTitle", (object)title);
        }

        /// <summary>
        /// Gets creation time of page e.g. time of first publication.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                // An unset time reads as DateTime.MinValue rather than throwing.
                return this.GetValue("PageCreationTime").ToStruct<DateTime>(DateTime.MinValue);
            }
        }

        internal void SetCreationTime(DateTime creationTime)
        {
            this.SetValue("PageCreationTime", (object)creationTime);
        }

        /// <summary>
        /// Gets last modification time of page e.g. latest changes where made.
        /// </summary>
        public DateTime LastModificationTime
        {
            get
            {
                // An unset time reads as DateTime.MinValue rather than throwing.
                return this.GetValue("PageLastModificationTime").ToStruct<DateTime>(DateTime.MinValue);
            }
        }

        internal void SetLastModificationTime(DateTime lastModificationTime)
        {
            this.SetValue("PageLastModificationTime", (object)lastModificationTime);
        }

        #region Overrides of CustomPackage

        /// <summary>
        /// Stored keys carry a "Page" prefix, while the public properties do not. Tags mark the
        /// author as the creator, the title as content title and the two times as created and
        /// modified.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("PageAuthor", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Creator);
            yield return new PropertyDescriptor("PageTitle", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Title);
            yield return new PropertyDescriptor("PageCreationTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Created);
            yield return new PropertyDescriptor("PageLastModificationTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Modified);
        }

        #endregion
    }
}
