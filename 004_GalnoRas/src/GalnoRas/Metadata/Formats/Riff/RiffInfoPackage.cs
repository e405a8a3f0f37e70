/*
 * Exposes twelve string entries, each stored under a four-character key, as read-only properties
 * of a metadata package. Every getter looks up its key with GetValue and converts the stored value
 * to a string through ToClass, so the properties keep no state beyond the inherited store.
 * FetchKnownPropertyDescriptors lists the same twelve keys. It marks each one as a String with
 * Read access and attaches a common tag, so callers can find these values through the shared tag
 * vocabulary as well as by raw key.
 */
namespace GalnoRas.Metadata.Formats.Riff
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// List interleaved file metadata package.
    /// </summary>
    [ComVisible(false)]
    public sealed class RiffInfoPackage : CustomPackage
    {
        /// <summary>
        /// Gets artist name.
        /// </summary>
        public string Artist
        {
            get
            {
                // This key string must match the one declared for IART in
                // FetchKnownPropertyDescriptors; renaming one without the other would detach the
                // property from its descriptor and tag.
                return this.GetValue("IART").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets comment.
        /// </summary>
        public string Comment
        {
            get
            {
                return this.GetValue("ICMT").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets copyright notice.
        /// </summary>
        public string Copyright
        {
            get
            {
                return this.GetValue("ICOP").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets creation date.
        /// </summary>
        public string CreationDate
        {
            get
            {
                return this.GetValue("ICRD").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets name of the engineer.
        /// </summary>
        public string Engineer
        {
            get
            {
                return this.GetValue("IENG").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets the Genre.
        /// </summary>
        public string Genre
        {
            get
            {
                // Genre is exposed under the Content.Type tag, as the descriptor list shows,
                // rather than under a tag of its own.
                return this.GetValue("IGNR").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets keywords.
        /// </summary>
        public string Keywords
        {
            get
            {
                return this.GetValue("IKEY").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets Title.
        /// </summary>
        public string Name
        {
            get
            {
                // Name reads INAM, which the descriptor list tags as Content.Title.
                return this.GetValue("INAM").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets subject; description.
        /// </summary>
        public string Subject
        {
            get
            {
                return this.GetValue("ISBJ").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets name of the software package used to create the file.
        /// </summary>
        public string Software
        {
            get
            {
                return this.GetValue("ISFT").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        public string Source
        {
            get
            {
                // Source is read from ISRC, which the descriptor list tags as Person.Creator, the
                // same tag as Artist, so a tag-based lookup for creators can yield both values.
                return this.GetValue("ISRC").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets technician's name.
        /// </summary>
        public string Technician
        {
            get
            {
                // Technician shares the Person.Contributor tag with Engineer, so only their keys
                // tell the two apart.
                return this.GetValue("ITCH").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns>The properties.</returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Descriptors are yielded lazily in this order, one per getter above. All of them
            // carry PropertyAccessLevels.Read, which matches the absence of setters on this class,
            // so none of these entries is offered as writable.
            yield return new PropertyDescriptor("IART", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Person.Creator);
            yield return new PropertyDescriptor("ICMT", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Content.Comment);
            yield return new PropertyDescriptor("ICOP", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Legal.Copyright);
            yield return new PropertyDescriptor("ICRD", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Time.Created);
            yield return new PropertyDescriptor("IENG", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Person.Contributor);
            yield return new PropertyDescriptor("IGNR", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Content.Type);
            yield return new PropertyDescriptor("IKEY", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Content.Keywords);
            yield return new PropertyDescriptor("INAM", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Content.Title);
            yield return new PropertyDescriptor("ISBJ", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Content.Subject);
            yield return new PropertyDescriptor("ISFT", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Tool.Software);
            yield return new PropertyDescriptor("ISRC", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Person.Creator);
            yield return new PropertyDescriptor("ITCH", MetadataPropertyType.String, PropertyAccessLevels.Read, Tags.Person.Contributor);
        }
    }
}
