using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Audio
{
    /// <summary>
    /// Represents Lyrics 3 v2 metadata tag.
    /// </summary>
    [ComVisible(false)]
    public sealed class LyricsTag : CustomPackage
    {
        /// <summary>
        /// Field names are compared ordinally, so "lyr" and "LYR" are different keys. Every field
        /// goes through Set so its descriptor is registered, and CommitStore runs once, after all
        /// fields are stored. An empty array still reaches CommitStore.
        /// </summary>
        internal LyricsTag(LyricsField[] fields) : base(MetadataType.Lyrics3, StringComparer.Ordinal)
        {
            foreach (LyricsField field in fields)
            {
                Set(field);
            }
            CommitStore();
        }

        /// <summary>
        /// Gets or sets the contents of Lyrics (IFIELD).
        /// </summary>
        public string Lyrics
        {
            get
            {
                return GetValue("LYR").ToClass<string>();
            }
            set
            {
                SetValue("LYR", value);
            }
        }

        /// <summary>
        /// Gets or sets the Additional Information (IFIELD)
        /// May contain any useful information concerning the creation of this file, e.g. Composer, Effects, etc.
        /// </summary>
        public string AdditionalInfo
        {
            get
            {
                return GetValue("INF").ToClass<string>();
            }
            set
            {
                SetValue("INF", value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the author or creator of the file, in the area people's names and organizations.
        /// Contains the name of the author or creator of the file.
        /// </summary>
        public string Author
        {
            get
            {
                return GetValue("AUT").ToClass<string>();
            }
            set
            {
                SetValue("AUT", value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the album 
        /// </summary>
        public string Album
        {
            get
            {
                return GetValue("EAL").ToClass<string>();
            }
            set
            {
                SetValue("EAL", value);
            }
        }       

        /// <summary>
        /// Gets or sets the name of the Artist
        /// </summary>
        public string Artist
        {
            get
            {
                return GetValue("EAR").ToClass<string>();
            }
            set
            {
                SetValue("EAR", value);
            }
        }

        /// <summary>
        /// Gets or sets the Song title
        /// </summary>
        public string Track
        {
            get
            {
                return GetValue("ETT").ToClass<string>();
            }
            set
            {
                SetValue("ETT", value);
            }
        }

        /// <summary>
        /// Sets the lyrics field with specified identifier.
        /// </summary>
        /// <param name="field">The lyrics field.</param>
        public void Set(LyricsField field)
        {
            Guard.ThrowIfNull(field, "field");
            // A field with an existing name replaces the stored one. Its descriptor is not
            // rebuilt, so the type recorded when the name was first seen stays in place.
            GetStore()[field.Name] = field;
            if (!GetDescriptors().ContainsKey(field.Name))
            {
                GetDescriptors().Add(field.Name, new PropertyDescriptor(field.Name, field.Value.Type, PropertyAccessLevels.Full));
            }
            // The field points at the shared descriptor from the dictionary, not at a private
            // copy.
            field.Descriptor = GetDescriptors()[field.Name];
            LogAddOrUpdate(field.Name);
        }

        /// <summary>
        /// Removes the lyrics field with specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Remove(string id)
        {
            // A null or empty id is rejected before anything is removed.
            Guard.ThrowIfNullOrEmpty(id, "id");
            RemoveProperty(id);
        }

        /// <summary>
        /// Gets the lyrics field with specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Lyrics field with specified identifier.</returns>
        public string Get(string id)
        {
            Guard.ThrowIfNullOrEmpty(id, "id");
            return GetValue(id).ToClass<string>();
        }       

        /// <summary>
        /// Converts metadata to list.
        /// </summary>
        /// <returns>Metadata converted to list.</returns>
        public Common.IReadOnlyList<LyricsField> ToList()
        {
            ReadOnlyList<LyricsField> list = new ReadOnlyList<LyricsField>();
            // The cast assumes every stored property is a LyricsField, which is what Set and
            // CreateProperty produce.
            foreach (MetadataProperty field in this)
            {
                list.AddItem((LyricsField)field);
            }
            return list;
        }

        /// <summary>
        /// Returns null for a non-string value, a string longer than 99999 characters, or a key
        /// that is not exactly three characters long. For example, "LYR" with 120000 characters or
        /// the key "LYRX" both give null. 99999 is the largest five-digit length.
        /// </summary>
        internal override MetadataProperty CreateProperty(string key, PropertyValue rawValue)
        {
            if (rawValue.Type == MetadataPropertyType.String)
            {
                string str = rawValue.ToClass<string>();
                if (str.Length <= 99999)
                {
                    if (key.Length == 3)
                    {
                        LyricsField field = new LyricsField(key, str);
                        // The descriptor is added on first use so that later fields with the same
                        // key share it.
                        if (!GetDescriptors().ContainsKey(key))
                        {
                            GetDescriptors().Add(key, new PropertyDescriptor(key, MetadataPropertyType.String, PropertyAccessLevels.Full));
                        }
                        field.Descriptor = GetDescriptors()[key];
                        return field;
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// AUT, EAL and EAR also map to the Creator, Album and Artist tags. LYR, INF and ETT carry
        /// no tag.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("LYR", MetadataPropertyType.String, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor("INF", MetadataPropertyType.String, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor("AUT", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Creator);          
            yield return new PropertyDescriptor("EAL", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Album);
            yield return new PropertyDescriptor("EAR", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Artist);
            yield return new PropertyDescriptor("ETT", MetadataPropertyType.String, PropertyAccessLevels.Full);            
        }
    }
}
