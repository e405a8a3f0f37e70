namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Describes properties used by Adobe Photoshop.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpPhotoshopPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpPhotoshopPackage"/> class, with the "photoshop" prefix and the <see cref="XmpNamespaces.Photoshop"/> namespace.
        /// </summary>
        public XmpPhotoshopPackage()
            : base("photoshop", XmpNamespaces.Photoshop)
        {
        }

        /// <summary>
        /// The maximum value of the <see cref="Urgency"/> property.
        /// </summary>
        public const int UrgencyMax = 8;

        /// <summary>
        /// The minimum value of the <see cref="Urgency"/> property.
        /// </summary>
        public const int UrgencyMin = 1;

        /// <summary>
        /// Gets or sets the job title of the person or persons that created the intellectual content of the document.
        /// </summary>
        public string AuthorsPosition
        {
            // Text properties read through GetComplex and write through Set, so a string assigned
            // here passes through the name switch in the Set override.
            get => GetComplex("photoshop:AuthorsPosition");
            set => Set("photoshop:AuthorsPosition", value);
        }

        /// <summary>
        /// Gets or sets the name of the person who wrote or edited the caption for the document.
        /// </summary>
        public string CaptionWriter
        {
            get => GetComplex("photoshop:CaptionWriter");
            set => Set("photoshop:CaptionWriter", value);
        }

        /// <summary>
        /// Gets or sets the category to which the subject of the resource belongs.
        /// </summary>
        public string Category
        {
            get => GetComplex("photoshop:Category");
            set => Set("photoshop:Category", value);
        }

        /// <summary>
        /// Gets or sets the name of the city to which the subject of the resource belongs.
        /// </summary>
        public string City
        {
            get => GetComplex("photoshop:City");
            set => Set("photoshop:City", value);
        }

        /// <summary>
        /// Gets or sets the document's color mode.
        /// </summary>
        public XmpPhotoshopColorMode? ColorMode
        {
            // A missing property reads as null. The cast does not check the integer against the
            // enum, so a stored number with no named color mode still comes back as that number.
            get => (XmpPhotoshopColorMode?)GetInt("photoshop:ColorMode");
            set => SetOptionalBool("photoshop:ColorMode", (int?)value);
        }

        /// <summary>
        /// Gets or sets the name of the country to which the subject of the resource belongs.
        /// </summary>
        public string Country
        {
            get => GetComplex("photoshop:Country");
            set => Set("photoshop:Country", value);
        }

        /// <summary>
        /// Gets or sets the name of the person, agency, or service to be credited for the resource.
        /// </summary>
        public string Credit
        {
            get => GetComplex("photoshop:Credit");
            set => Set("photoshop:Credit", value);
        }

        /// <summary>
        /// Gets or sets the date that the intellectual content of the resource was created, rather than the creation date of the physical representation.
        /// </summary>
        public DateTime? DateCreated
        {
            // Read and written as a date, matching the XmpDate type declared in GetDescriptors and
            // the date handling applied to string input in Set.
            get => GetDateTime("photoshop:DateCreated");
            set => SetOptionalBool("photoshop:DateCreated", value);
        }

        /// <summary>
        /// Gets or sets the the publishable headline for the resource.
        /// </summary>
        public string Headline
        {
            get => GetComplex("photoshop:Headline");
            set => Set("photoshop:Headline", value);
        }

        /// <summary>
        /// Gets or sets the an extended description of modifications made to the creative resource through the production.
        /// </summary>
        public string History
        {
            get => GetComplex("photoshop:History");
            set => Set("photoshop:History", value);
        }

        /// <summary>
        /// Gets or sets the name of the ICC profile used by the document's primary image.
        /// </summary>
        public string IccProfile
        {
            get => GetComplex("photoshop:ICCProfile");
            set => Set("photoshop:ICCProfile", value);
        }

        /// <summary>
        /// Gets or sets the exclusive instructions from the provider to prepress organizations or receivers of the document.
        /// </summary>
        public string Instructions
        {
            get => GetComplex("photoshop:Instructions");
            set => Set("photoshop:Instructions", value);
        }

        /// <summary>
        /// Gets or sets the the original owner of the intellectual content of the resource.
        /// </summary>
        public string Source
        {
            get => GetComplex("photoshop:Source");
            set => Set("photoshop:Source", value);
        }

        /// <summary>
        /// Gets or sets the name of the state or province to which the subject of the resource belongs.
        /// </summary>
        public string State
        {
            get => GetComplex("photoshop:State");
            set => Set("photoshop:State", value);
        }

        /// <summary>
        /// Sets the additional categories to which the subject of the resource belongs.
        /// </summary>
        public string[] SupplementalCategories
        {
            // Write-only. Each string becomes an XmpText item in an unordered array, matching the
            // array kind declared for this name in GetDescriptors.
            set => Set("photoshop:SupplementalCategories", XmpArray.From(value, XmpArrayType.Unordered));
        }

        /// <summary>
        /// Gets or sets the job identifier or number of the original providers or owners of the resource.
        /// </summary>
        public string TransmissionReference
        {
            get => GetComplex("photoshop:TransmissionReference");
            set => Set("photoshop:TransmissionReference", value);
        }

        /// <summary>
        /// Gets or sets the urgency for the object, from 1-high to 8-low, following the standard for News.
        /// </summary>
        public int? Urgency
        {
            // UrgencyMin and UrgencyMax bound the documented range: 1 is the highest urgency and 8
            // the lowest.
            get => GetInt("photoshop:Urgency");
            set => SetOptionalBool("photoshop:Urgency", value);
        }

        /// <summary>
        /// Sets or creates the property with the specified name and value.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="value">Property value.</param>
        public override void Set(string name, string value)
        {
            // String values for typed properties go to typed setters so the stored value matches
            // the type declared in GetDescriptors: Urgency and ColorMode are XmpInteger,
            // DateCreated is XmpDate. A name added to one place must be added to the other. Every
            // other name is stored by the base class.
            switch (name)
            {
                case "photoshop:Urgency":
                case "photoshop:ColorMode":
                    SetInteger(name, value);
                    break;
                case "photoshop:DateCreated":
                    SetDate2(name, value);
                    break;
                default:
                    base.Set(name, value);
                    break;
            }
        }

        /// <summary>
        /// Declares each property name with its value type, access level and tags. The names must
        /// be spelled exactly as the accessors above use them, since both address the same key; for
        /// example the IccProfile property maps to "photoshop:ICCProfile", not
        /// "photoshop:IccProfile".
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:AuthorsPosition", typeof(XmpText), PropertyAccessLevels.Full, Tags.Content.Title);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:CaptionWriter", typeof(XmpText), PropertyAccessLevels.Full, Tags.Person.Contributor);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:Category", typeof(XmpText), PropertyAccessLevels.Full, Tags.Content.Type);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:City", typeof(XmpText), PropertyAccessLevels.Full, Tags.PropertyType.Location);
            // Declared as XmpInteger, matching the integer routing in Set and the integer read in
            // the ColorMode getter.
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:ColorMode", typeof(XmpInteger), PropertyAccessLevels.Full, Tags.PropertyType.Color);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:Country", typeof(XmpText), PropertyAccessLevels.Full, Tags.PropertyType.Location);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:Credit", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:DateCreated", typeof(XmpDate), PropertyAccessLevels.Full, Tags.Time.IntellectualContentCreated);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:Headline", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:History", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:ICCProfile", typeof(XmpText), PropertyAccessLevels.Full, Tags.PropertyType.Color);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:Instructions", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:Source", typeof(XmpText), PropertyAccessLevels.Full, Tags.Origin.Source);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:State", typeof(XmpText), PropertyAccessLevels.Full, Tags.PropertyType.Location);
            // The only array in this schema; it stays unordered to match the setter of
            // SupplementalCategories.
            yield return XmpPropertyDescriptor.CreateArray("photoshop:SupplementalCategories", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:TransmissionReference", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("photoshop:Urgency", typeof(XmpInteger), PropertyAccessLevels.Full);
        }
    }
}
