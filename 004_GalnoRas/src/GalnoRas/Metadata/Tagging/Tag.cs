using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Tagging
{
    #region --- LegalTagCategory ---

    /// <summary>
    /// Represents legal metadata.
    /// </summary>
    [ComVisible(false)]
    public class LegalTagCategory : TagCategory
    {
        /// <summary>
        /// The constructor is internal, so categories are built only inside this library. Tags
        /// holds one instance of each.
        /// </summary>
        internal LegalTagCategory()
        {
            Copyright = new PropertyTag(DocumentPropertyNames.LegalCopyright, this);
            Owner = new PropertyTag(DocumentPropertyNames.LegalOwner, this);
            UsageTerms = new PropertyTag(DocumentPropertyNames.LegalUsageTerms, this);
        }

        /// <summary>
        /// Gets tag that represents copyright information.
        /// </summary>
        public PropertyTag Copyright
        {
            get;
            // The setter is private and used only by the constructor, so the tag is fixed once the
            // category exists.
            private set;
        }

        /// <summary>
        /// Gets tag that represents license owner.
        /// </summary>
        public PropertyTag Owner
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents usage terms.
        /// </summary>
        public PropertyTag UsageTerms
        {
            get;
            private set;
        }
    }

    #endregion

    #region --- OriginTagCategory ---

    /// <summary>
    /// Represents file origin metadata.
    /// </summary>
    [ComVisible(false)]
    public class OriginTagCategory : TagCategory
    {
        internal OriginTagCategory()
        {
            Template = new PropertyTag(DocumentPropertyNames.OriginTemplate, this);
            Source = new PropertyTag(DocumentPropertyNames.OriginSource, this);
        }

        /// <summary>
        /// Gets tag that represents Template.
        /// </summary>
        public PropertyTag Template
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents Source.
        /// </summary>
        public PropertyTag Source
        {
            get;
            private set;
        }
    }

    #endregion

    #region --- PersonTagCategory ---

    /// <summary>
    /// Represents person metadata.
    /// </summary>
    [ComVisible(false)]
    public class PersonTagCategory : TagCategory
    {
        internal PersonTagCategory()
        {
            Creator = new PropertyTag(DocumentPropertyNames.PersonCreator, this);
            Contributor = new PropertyTag(DocumentPropertyNames.PersonContributor, this);
            Editor = new PropertyTag(DocumentPropertyNames.PersonEditor, this);
            Model = new PropertyTag(DocumentPropertyNames.PersonModel, this);
            Client = new PropertyTag(DocumentPropertyNames.PersonClient, this);
            Manager = new PropertyTag(DocumentPropertyNames.PersonManager, this);
            Publisher = new PropertyTag(DocumentPropertyNames.PersonPublisher, this);
            Artist = new PropertyTag(DocumentPropertyNames.PersonArtist, this);
            Recipient = new PropertyTag(DocumentPropertyNames.PersonRecipient, this);
        }

        /// <summary>
        /// Gets tag that represents creator of the document.
        /// </summary>
        public PropertyTag Creator
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents contributor to the document.
        /// </summary>
        public PropertyTag Contributor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents people edited the document.
        /// </summary>
        public PropertyTag Editor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents people with whom the document is associated.
        /// </summary>
        public PropertyTag Model
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents the name of the client appointed to complete the work.
        /// </summary>
        public PropertyTag Client
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents the manager or director of the person who created the file.
        /// </summary>
        public PropertyTag Manager
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents the name of the person who published the file.
        /// </summary>
        public PropertyTag Publisher
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents the artist.
        /// </summary>
        public PropertyTag Artist
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents the name of person, who received the file.
        /// </summary>
        public PropertyTag Recipient
        {
            get;
            private set;
        }
    }

    #endregion

    #region --- PropertyTag ---

    /// <summary>
    /// Represents property tag.
    /// </summary>
    [ComVisible(false)]
    public sealed class PropertyTag : IEquatable<PropertyTag>
    {
        /// <summary>
        /// Hidden from debugger views; the property name still shows through ToString.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DocumentPropertyNames metadataNameId;

        // Initializes a new instance of the PropertyTag class.
        internal PropertyTag(DocumentPropertyNames metadataNameId, TagCategory category)
        {
            // Both values are set only here, so a tag's name and category never change after
            // construction.
            this.metadataNameId = metadataNameId;
            Category = category;
        }

        /// <summary>
        /// Gets the category of the tag.
        /// </summary>
        public TagCategory Category { get; private set; }

        /// <inheritdoc />
        public bool Equals(PropertyTag other)
        {
            // This goes through the overloaded operator, which ends in object.Equals(other, null)
            // and returns without calling back into this method, so it does not recurse.
            if (other == null)
                return false;

            var left = this;
            var right = other;
            // A tag compared with itself is equal without comparing names.
            if (ReferenceEquals(left, right))
                return true;

            // Only the property name decides equality. The category is ignored, so tags from
            // different categories that name the same property compare equal.
            return metadataNameId == other.metadataNameId;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Null and any object that is not a PropertyTag become null here and compare unequal.
            return Equals(obj as PropertyTag);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // This hashes the same field that Equals compares, so equal tags share a hash code and
            // work as dictionary keys. Change both together.
            return metadataNameId.GetHashCode();
        }

        /// <summary>Determines whether two <see cref="T:PropertyTag" /> objects have the same ID.</summary>
        public static bool operator ==(PropertyTag left, PropertyTag right)
        {
            // This resolves to the static object.Equals, which returns true for two nulls and
            // false for one null before it calls the instance Equals. Calling left.Equals(right)
            // here would throw on a null left operand.
            return Equals(left, right);
        }

        /// <summary>Determines whether two <see cref="T:PropertyTag" /> objects have different IDs.</summary>
        public static bool operator !=(PropertyTag left, PropertyTag right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Returns the tag name.
        /// </summary>
        /// <returns>
        /// Tag name.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override string ToString()
        {
            // Prints the enum member name, so the tag built from
            // DocumentPropertyNames.PersonCreator prints "PersonCreator".
            return metadataNameId.ToString();
        }
    }

    #endregion

    #region --- PropertyTypeTagCategory ---

    /// <summary>
    /// Represents property type metadata.
    /// </summary>
    [ComVisible(false)]
    public class PropertyTypeTagCategory : TagCategory
    {
        internal PropertyTypeTagCategory()
        {
            // These tags stay distinct from other categories' tags only because each names its own
            // DocumentPropertyNames value. A tag reusing one of these values elsewhere would
            // compare equal to the one here.
            Link = new PropertyTag(DocumentPropertyNames.DesignationLink, this);
            Hash = new PropertyTag(DocumentPropertyNames.DesignationHash, this);
            Measure = new PropertyTag(DocumentPropertyNames.DesignationMeasure, this);
            DigitalSignature = new PropertyTag(DocumentPropertyNames.DesignationDigitalSignature, this);
            Identifier = new PropertyTag(DocumentPropertyNames.DesignationIdentifier, this);
            Location = new PropertyTag(DocumentPropertyNames.DesignationLocation, this);
            Font = new PropertyTag(DocumentPropertyNames.DesignationFont, this);
            Color = new PropertyTag(DocumentPropertyNames.DesignationColor, this);
            Bitrate = new PropertyTag(DocumentPropertyNames.DesignationBitrate, this);
        }

        /// <summary>
        /// Gets tag that represents link.
        /// </summary>
        public PropertyTag Link
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents hash.
        /// </summary>
        public PropertyTag Hash
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents measure.
        /// </summary>
        public PropertyTag Measure
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents digital signature.
        /// </summary>
        public PropertyTag DigitalSignature
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents identifier.
        /// </summary>
        public PropertyTag Identifier
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents location.
        /// </summary>
        public PropertyTag Location
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents font.
        /// </summary>
        public PropertyTag Font
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents color.
        /// </summary>
        public PropertyTag Color
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents bitrate.
        /// </summary>
        public PropertyTag Bitrate
        {
            get;
            private set;
        }
    }

    #endregion

    #region --- DocumentTagCategory ---

    /// <summary>
    /// Represents document metadata.
    /// </summary>
    [ComVisible(false)]
    public class DocumentTagCategory : TagCategory
    {
        internal DocumentTagCategory()
        {
            // Tags are created in a different order from the property declarations. The order has
            // no effect because each assignment stands alone.
            BuiltIn = new PropertyTag(DocumentPropertyNames.DocumentPropertyTypeBuiltIn, this);
            ReadOnly = new PropertyTag(DocumentPropertyNames.DocumentPropertyReadOnly, this);
            HiddenData = new PropertyTag(DocumentPropertyNames.DocumentHiddenData, this);
            UserComment = new PropertyTag(DocumentPropertyNames.DocumentUserComment, this);
            Page = new PropertyTag(DocumentPropertyNames.DocumentPage, this);
            Statistic = new PropertyTag(DocumentPropertyNames.DocumentStatistic, this);
            Field = new PropertyTag(DocumentPropertyNames.DocumentField, this);
            Revision = new PropertyTag(DocumentPropertyNames.DocumentRevision, this);
            OnlyUpdate = new PropertyTag(DocumentPropertyNames.DocumentOnlyUpdate, this);
        }

        /// <summary>
        /// Gets tag that represents updated document controls.
        /// </summary>
        public PropertyTag OnlyUpdate
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents a document's built-in types.
        /// </summary>
        public PropertyTag BuiltIn
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents a document's read-only metadata.
        /// </summary>
        public PropertyTag ReadOnly
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents hidden data.
        /// </summary>
        public PropertyTag HiddenData
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents comments added by its users or renlevextors while working with a file.
        /// </summary>
        public PropertyTag UserComment
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents total number of pages, words and characters in the file.
        /// </summary>
        public PropertyTag Page
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents a document's statistics metadata.
        /// </summary>
        public PropertyTag Statistic
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents document fields.
        /// </summary>
        public PropertyTag Field
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets tag that represents a document's revision metadata.
        /// </summary>
        public PropertyTag Revision
        {
            get;
            private set;
        }
    }

    #endregion
}
