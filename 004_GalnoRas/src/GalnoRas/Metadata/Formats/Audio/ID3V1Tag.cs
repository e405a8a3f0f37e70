/*
 * Models an ID3v1 tag as keyed values in the ID3Tag base store, with public read-write text
 * properties. The version string follows whether a track number is present. A new tag starts as
 * "ID3v1.0" with genre Other. Setting TrackNumber moves it to "ID3v1.1", and clearing it moves it
 * back. The descriptor list declares every field fully accessible and gives the numeric genre an
 * enum interpreter.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Audio
{
    [ComVisible(false)]
    public sealed class ID3V1Tag : ID3Tag
    {
        public ID3V1Tag() : base(MetadataType.ID3V1)
        {
            SetVersion("ID3v1.0");
            SetGenre(ID3V1Genre.Other);
        }

        public override string Version
        {
            get
            {
                return GetValue("Version").ToClass<string>();
            }
        }

        public string Artist
        {
            get
            {
                return GetValue("Artist").ToClass<string>();
            }
            set
            {
                SetValue("Artist", (object)value);
            }
        }

        public string Album
        {
            get
            {
                return GetValue("Album").ToClass<string>();
            }
            set
            {
                SetValue("Album", (object)value);
            }
        }

        public ID3V1Genre GenreValue
        {
            get
            {
                // The stored int is narrowed to a byte before the enum cast, so only its low eight
                // bits survive; for example, a stored 300 reads back as genre value 44.
                return (ID3V1Genre) (byte) GetValue("Genre").ToStruct<int>(0);
            }
        }

        internal void SetGenre(ID3V1Genre genre)
        {
            // Stored as an int to match the Integer type that FetchKnownPropertyDescriptors
            // declares for the Genre key.
            SetValue("Genre", (object) (int) genre);
        }

        public string Comment
        {
            get
            {
                return GetValue("Comment").ToClass<string>();
            }
            set
            {
                SetValue("Comment", (object)value);
            }
        }

        public string Title
        {
            get
            {
                return GetValue("Title").ToClass<string>();
            }
            set
            {
                SetValue("Title", (object)value);
            }
        }

        public string Year
        {
            get
            {
                return GetValue("Year").ToClass<string>();
            }
            set
            {
                SetValue("Year", (object)value);
            }
        }

        public int? TrackNumber
        {
            get
            {
                return GetValue("TrackNumber").ToStruct<int>();
            }
            set
            {
                // A value sets the key and marks the tag as ID3v1.1, the form that carries a track
                // number. Null switches back to ID3v1.0 and removes the key, so the version string
                // and the presence of a track number stay in step when changed through this
                // setter.
                if (value != null)
                {
                    SetValue("TrackNumber", (object)value.Value);
                    SetVersion("ID3v1.1");
                    return;
                }

                SetVersion("ID3v1.0");
                RemoveProperty("TrackNumber");
            }
        }

        internal void SetVersion(string version)
        {
            SetValue("Version", (object)version);
        }

        /// <summary>
        /// Every field is declared with Full access, which matches the public setters. Genre is
        /// interpreted through EnumValueInterpreter2 over ID3V1Genre, TrackNumber carries no
        /// semantic tag, and Version has no descriptor at all.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("Title", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Title);
            yield return new PropertyDescriptor("Comment", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Comment);
            yield return new PropertyDescriptor("Artist", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Person.Artist);
            yield return new PropertyDescriptor("Album", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Content.Album);
            yield return new PropertyDescriptor("Year", MetadataPropertyType.String, PropertyAccessLevels.Full,
                Tags.Time.IntellectualContentCreated);
            yield return new PropertyDescriptor("Genre", MetadataPropertyType.Integer, PropertyAccessLevels.Full,
                new EnumValueInterpreter2(typeof(ID3V1Genre)));
            yield return new PropertyDescriptor("TrackNumber", MetadataPropertyType.Integer, PropertyAccessLevels.Full);
        }
    }
}
