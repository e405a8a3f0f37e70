namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using GalnoRas.Metadata.Common;
    using System;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Provides access to the IPTC properties.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpIptcCorePackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpIptcCorePackage"/> class, with the "Iptc4xmpCore" prefix and the <see cref="XmpNamespaces.Iptc4XmpCore"/> namespace.
        /// </summary>
        public XmpIptcCorePackage()
            : base("Iptc4xmpCore", XmpNamespaces.Iptc4XmpCore)
        {
        }

        #region Iptc4xmpCore namespace properties

        /// <summary>
        /// Gets or sets two-letter ISO country code which represents the country of the content of the item. This may or may not be different from the country in which the photo was taken.
        /// </summary>
        /// <value>
        /// The ISO country code.
        /// </value>
        /// <remarks>
        /// Maps to IPTC City ID 1:101 and XMP-iptcCore:CountryCode.
        /// </remarks>
        public string CountryCode
        {
            // The value is stored under the Iptc4xmpCore prefix. Renaming the key here without
            // also renaming it in the setter and in GetKnownProperties would separate reads,
            // writes and search.
            get => GetComplex("Iptc4xmpCore:CountryCode");
            set => Set("Iptc4xmpCore:CountryCode", value);
        }

        /// <summary>
        /// Gets or sets IPTC-NAA Genre set. Use to tailor photo or graphic art in the same way as the Milestone caption program properties.
        /// <br/><br/>
        /// Allowed values: Advertisement, Advice, Birthday, Brunch, Cartoon, Celebration, Concert, Dinner, Editorial, Holiday, Interview, Lecture, Letter, Meeting, News, Obituary
        /// Performance, Press conference, Press release, Rehearsal, Single use, Travel show, Wedding.
        /// </summary>
        /// <value>
        /// The intellectual genre.
        /// </value>
        public string IntellectualGenre
        {
            get => GetComplex("Iptc4xmpCore:IntellectualGenre");
            set => Set("Iptc4xmpCore:IntellectualGenre", value);
        }

        /// <summary>
        /// Gets or sets the location to be shown by Show Location. This is a sublocation name, typically a named
        /// point of interest, in which the image was created. Use for subject or content of image. If it exists,
        /// typically the first point of interest mentioned in a caption.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        /// <remarks>
        /// Maps to IPTC field Location 2:92, XMP iptcCore:Location and the Location max of 32 bytes constraint. Used with the Show City, Show State and Country functions.
        /// </remarks>
        public string Location
        {
            get => GetComplex("Iptc4xmpCore:Location");
            set => Set("Iptc4xmpCore:Location", value);
        }

        /// <summary>
        /// Sets IPTC-NAA Scene code not to be confused with the Event. System-assigned.
        /// </summary>
        /// <value>
        /// The scenes.
        /// </value>
        /// <remarks>
        /// Controlled vocabulary for character string per Annex F.
        /// </remarks>
        public string[] Scenes
        {
            // This property is write-only. The scenes are stored as an unordered XMP array, so the
            // order of the elements passed in is not part of the stored meaning.
            set => SetStringArray("Iptc4xmpCore:Scene", value, XmpArrayType.Unordered);
        }

        /// <summary>
        /// Sets the IPTC OEP subject code set.
        /// </summary>
        /// <remarks>IPTC-NAA Subject Code set. Arranged as a vocabulary for Folio with searchable Thesaurus and
        /// menu-driven access using a Namespace Key. Codes such as Education, Business & Commerce or Disaster &
        /// Accident set general topic of an image, not a title. Indexed by an Information Interchange Model (IIM)
        /// number. Maps to IPTC DataSet Subject 2:12, schema XMP Dublin Core Subject 3 property.</remarks>
        /// <value>
        /// The subject codes.
        /// </value>
        public string[] SubjectCodes
        {
            // This property is write-only. The codes are stored as an unordered array, the same
            // kind declared for this name in GetKnownProperties.
            set => SetStringArray("Iptc4xmpCore:SubjectCode", value, XmpArrayType.Unordered);
        }

        #endregion

        /// <summary>
        /// These descriptors drive tag-based metadata search. CountryCode and Location both carry
        /// the Location tag, so a search by that tag returns both. SubjectCode is declared as an
        /// unordered array, which matches how SubjectCodes writes it. If that setter changes its
        /// array type, this entry has to change with it.
        /// </summary>
        internal override System.Collections.Generic.IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateArray("Iptc4xmpCore:SubjectCode", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Subject });
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpCore:IntellectualGenre", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Type });
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpCore:Location", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Location });
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpCore:CountryCode", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Location });
        }
    }
}
