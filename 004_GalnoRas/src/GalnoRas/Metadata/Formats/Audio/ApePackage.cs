/*
 * Exposes an APEv2 tag's items as named string properties over the key-value store inherited from
 * CustomPackage. The constructor keeps the raw MetadataTag array and copies each tag's name and
 * value into that store. Every getter below then reads the copied value by key rather than
 * scanning the array. Internal setters write the same keys, so code inside the assembly can change
 * values after construction while public callers get read access only.
 * FetchKnownPropertyDescriptors advertises a subset of these keys as read-only and maps each one
 * to a semantic tag.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
namespace GalnoRas.Metadata.Formats.Audio
{
    [ComVisible(false)]
    public sealed class ApePackage : CustomPackage
    {
        /// <summary>
        /// Kept only so GetItems can hand back the tags exactly as they were passed in; none of the
        /// property getters read this array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly MetadataTag[] items;
        /// <summary>
        /// Tags are applied in array order, one SetValue call per tag, keyed by GetName(). A null
        /// array makes the foreach throw NullReferenceException before any value is stored.
        /// </summary>
        internal ApePackage(MetadataTag[] items) : base(MetadataType.ApeV2)
        {
            this.items = items;
            MetadataTag[] array = items;
            foreach (MetadataTag apeFrame in array)
            {
                SetValue(apeFrame.GetName(), apeFrame.GetPropertyValue());
            }
        }
        /// <summary>
        /// Each text property follows the same pattern: the getter reads a fixed key and converts
        /// it with ToClass&lt;string&gt;, and the matching internal setter writes that identical
        /// literal. Changing the key in only one of the two places would make the property read a
        /// different entry from the one its setter writes.
        /// </summary>
        public string Title
        {
            get
            {
                return GetValue("title").ToClass<string>();
            }
        }
        internal void SetTitle(string value)
        {
            SetValue("title", (object)value);
        }
        public string Subtitle
        {
            get
            {
                return GetValue("subtitle").ToClass<string>();
            }
        }
        internal void SetSubtitle(string value)
        {
            SetValue("subtitle", (object)value);
        }
        public string Artist
        {
            get
            {
                return GetValue("artist").ToClass<string>();
            }
        }
        internal void SetArtist(string value)
        {
            SetValue("artist", (object)value);
        }
        public string Album
        {
            get
            {
                return GetValue("album").ToClass<string>();
            }
        }
        internal void SetAlbum(string value)
        {
            SetValue("album", (object)value);
        }
        public string DebutAlbum
        {
            get
            {
                return GetValue("debut album").ToClass<string>();
            }
        }
        internal void SetDebutAlbum(string value)
        {
            SetValue("debut album", (object)value);
        }
        public string Publisher
        {
            get
            {
                return GetValue("publisher").ToClass<string>();
            }
        }
        internal void SetPublisher(string value)
        {
            SetValue("publisher", (object)value);
        }
        public string Conductor
        {
            get
            {
                return GetValue("conductor").ToClass<string>();
            }
        }
        internal void SetConductor(string value)
        {
            SetValue("conductor", (object)value);
        }
        /// <summary>
        /// Converted with ToStruct&lt;int&gt; into a nullable int. Unlike the text properties,
        /// Track has no setter in this class, so its value here comes only from the constructor's
        /// copy of the tags.
        /// </summary>
        public int? Track
        {
            get
            {
                return GetValue("track").ToStruct<int>();
            }
        }
        public string Composer
        {
            get
            {
                return GetValue("composer").ToClass<string>();
            }
        }
        internal void SetComposer(string value)
        {
            SetValue("composer", (object)value);
        }
        public string Comment
        {
            get
            {
                return GetValue("comment").ToClass<string>();
            }
        }
        internal void SetComment(string value)
        {
            SetValue("comment", (object)value);
        }
        public string Copyright
        {
            get
            {
                return GetValue("copyright").ToClass<string>();
            }
        }
        internal void SetCopyright(string value)
        {
            SetValue("copyright", (object)value);
        }
        public string PublicationRight
        {
            get
            {
                return GetValue("publicationright").ToClass<string>();
            }
        }
        internal void SetPublicationRight(string value)
        {
            SetValue("publicationright", (object)value);
        }

        public string File
        {
            get
            {
                return GetValue("file").ToClass<string>();
            }
        }

        internal void SetFile(string value)
        {
            SetValue("file", (object)value);
        }

        /// <summary>
        /// Some keys use upper or mixed case, such as "ISBN" and "Record Location". The getter, the
        /// setter and the descriptor all use the same spelling, and new code must reuse that exact
        /// string.
        /// </summary>
        public string Isbn
        {
            get
            {
                return GetValue("ISBN").ToClass<string>();
            }
        }

        internal void SetIsbn(string value)
        {
            SetValue("ISBN", (object)value);
        }

        public string RecordLocation
        {
            get
            {
                return GetValue("Record Location").ToClass<string>();
            }
        }

        internal void SetRecordLocation(string value)
        {
            SetValue("Record Location", (object)value);
        }

        public string Genre
        {
            get
            {
                return GetValue("genre").ToClass<string>();
            }
        }

        internal void SetGenre(string value)
        {
            SetValue("genre", (object)value);
        }

        public string Isrc
        {
            get
            {
                return GetValue("ISRC").ToClass<string>();
            }
        }

        internal void SetIsrc(string value)
        {
            SetValue("ISRC", (object)value);
        }

        public string Abstract
        {
            get
            {
                return GetValue("abstract").ToClass<string>();
            }
        }

        internal void SetAbstract(string value)
        {
            SetValue("abstract", (object)value);
        }

        public string Language
        {
            get
            {
                return GetValue("language").ToClass<string>();
            }
        }

        internal void SetLanguage(string value)
        {
            SetValue("language", (object)value);
        }

        public string Bibliography
        {
            get
            {
                return GetValue("bibliography").ToClass<string>();
            }
        }

        internal void SetBibliography(string value)
        {
            SetValue("bibliography", (object)value);
        }

        /// <summary>
        /// Returns the stored array itself rather than a copy, so a caller that writes to its
        /// elements changes what every later GetItems call returns.
        /// </summary>
        internal MetadataTag[] GetItems()
        {
            return this.items;
        }

        /// <summary>
        /// Yields a fresh sequence of descriptors each time it is enumerated, and every entry uses
        /// PropertyAccessLevels.Read, in line with the lack of public setters. Keys with no
        /// descriptor here, such as subtitle, album or track, can still be read through their typed
        /// properties.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("title", MetadataPropertyType.String, PropertyAccessLevels.Read,
                Tags.Content.Title);
            yield return new PropertyDescriptor("publisher", MetadataPropertyType.String, PropertyAccessLevels.Read,
                Tags.Person.Publisher);
            yield return new PropertyDescriptor("comment", MetadataPropertyType.String, PropertyAccessLevels.Read,
                Tags.Content.Comment);
            yield return new PropertyDescriptor("copyright", MetadataPropertyType.String, PropertyAccessLevels.Read,
                Tags.Legal.Copyright);
            yield return new PropertyDescriptor("Record Location", MetadataPropertyType.String,
                PropertyAccessLevels.Read,
                Tags.PropertyType.Location);

            yield return new PropertyDescriptor("genre", MetadataPropertyType.String,
                PropertyAccessLevels.Read,
                Tags.Content.Type
            );

            // ISRC and ISBN both map to Tags.PropertyType.Identifier, so two descriptors share
            // that one semantic tag.
            yield return new PropertyDescriptor("ISRC", MetadataPropertyType.String,
                PropertyAccessLevels.Read,
                Tags.PropertyType.Identifier);

            yield return new PropertyDescriptor("ISBN", MetadataPropertyType.String,
                PropertyAccessLevels.Read,
                Tags.PropertyType.Identifier);

            yield return new PropertyDescriptor("language", MetadataPropertyType.String,
                PropertyAccessLevels.Read,
                Tags.Content.Language);

            // Composer and artist both map to Tags.Person.Artist, so both keys carry the same
            // semantic tag.
            yield return new PropertyDescriptor("composer", MetadataPropertyType.String,
                PropertyAccessLevels.Read,
                Tags.Person.Artist);

            yield return new PropertyDescriptor(
                "artist", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Person.Artist);

            // The year key is described here even though no typed property in this class reads it,
            // so its value is reached only through the inherited store.
            yield return new PropertyDescriptor(
                "year", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Time.IntellectualContentCreated);
        }
    }
}
