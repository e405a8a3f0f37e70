using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    /// <summary>
    /// Represents XMP Iptc IIM package.
    /// </summary>
    /// <remarks>Provides access to values for IPTC IIM schema object properties.</remarks>
    [ComVisible(false)]
    public sealed class XmpIptcIimPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpIptcIimPackage"/> class, with the "Iptc4xmpIIM" prefix and the <see cref="XmpNamespaces.Iptc4XmpIim"/> namespace.
        /// </summary>
        public XmpIptcIimPackage()
            : base("Iptc4xmpIIM", XmpNamespaces.Iptc4XmpIim)
        {
        }

        /// <summary>
        /// Model Version. Mandatory.
        /// Is typically set to 4 for the current version of the Information Interchange Model.
        /// </summary>
        public int? ModelVersion
        {
            // ModelVersion, FileFormat, FileFormatVersion, EnvelopePriority and Urgency share this
            // read path, and their keys also appear in the integer branch of Set. Renaming a key
            // in one place means renaming it in the other.
            get { return GetInt("Iptc4xmpIIM:IIM1-000"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM1-000", value); }
        }

        /// <summary>
        /// Destination.
        /// Indicates one or more recipients of the file.
        /// </summary>
        public string[] Destination
        {
            // Destination, ProductIDs, SupplementalCategories and the two content-location arrays
            // have only setters, and each writes an unordered array. IIM2-020, IIM2-026 and
            // IIM2-027 are also declared Unordered in CreateTagDescriptors, so a change to the
            // array type has to be made in both places.
            set { SetStringArray("Iptc4xmpIIM:IIM1-005", value, XmpArrayType.Unordered); }
        }

        /// <summary>
        /// File Format.
        /// The numeric identification of the file's 
        /// digital composition: 
        /// 0 - No ObjectData, 
        /// 1 - IPTC-NAA Digital Newsphoto Parameter 
        /// Record (See IPTC-NAA Digital Newsphoto 
        /// Parameter Record Technical Specification).
        /// 2 - IPTC7901 Recommended Message Format, 
        /// 3 - Tagged Image File Format (Adobe/Aldus Image data).
        /// </summary>
        public int? FileFormat
        {
            get { return GetInt("Iptc4xmpIIM:IIM1-020"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM1-020", value); }
        }

        /// <summary>
        /// File Version.
        /// The number of the version of the technical specification appropriate to <see cref="FileFormat"/>.
        /// </summary>
        public int? FileFormatVersion
        {
            get { return GetInt("Iptc4xmpIIM:IIM1-022"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM1-022", value); }
        }

        /// <summary>
        /// Service Identifier.
        /// Identifies the provider of the objects data, 
        /// not the owner/creator.
        /// Mandatory.
        /// </summary>
        public string ServiceIdentifier
        {
            get { return GetComplex("Iptc4xmpIIM:IIM1-030"); }
            // This call dispatches to the Set override below. Because IIM1-030 is not in its
            // switch, the value reaches the base class without integer or date handling. The other
            // string properties follow the same path.
            set { Set("Iptc4xmpIIM:IIM1-030", value); }
        }

        /// <summary>
        /// Envelope Number. Mandatory.
        /// The envelope number should be same on all 
        /// corresponding envelopes.
        /// The field should be 8 numeric characters.
        /// </summary>
        public string EnvelopeNumber
        {
            get { return GetComplex("Iptc4xmpIIM:IIM1-040"); }
            set { Set("Iptc4xmpIIM:IIM1-040", value); }
        }

        /// <summary>
        /// Product Identifier. 
        /// The request number of the information service that provided this data.
        /// </summary>
        public string[] ProductIDs
        {
            set { SetStringArray("Iptc4xmpIIM:IIM1-050", value, XmpArrayType.Unordered); }
        }

        /// <summary>
        /// Envelope Priority. 
        /// The envelope handling priority, with a "1" indicating the most urgent, 
        /// a "5" a normal urgency, and "8" indicating the least-urgent copy.
        /// </summary>
        public int? EnvelopePriority
        {
            get { return GetInt("Iptc4xmpIIM:IIM1-060"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM1-060", value); }
        }

        /// <summary>
        /// Date Sent. Mandatory.
        /// The date the service sent the data.
        /// </summary>
        public DateTime? DateSent
        {
            // DateSent, ReleaseDate, ExpirationDate, ReferenceDate and DigitalCreationDate share
            // this read path, and their keys also appear in the SetDate2 branch of Set.
            get { return GetDateTime("Iptc4xmpIIM:IIM1-070"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM1-070", value); }
        }

        /// <summary>
        /// Unique Name Of Object. Mandatory.
        /// A globally unique identification for the object.
        /// </summary>
        public string UniqueNameOfObject
        {
            get { return GetComplex("Iptc4xmpIIM:IIM1-100"); }
            set { Set("Iptc4xmpIIM:IIM1-100", value); }
        }

        /// <summary>
        /// Object Type Reference.
        /// OTR service provides lists of legal values.
        /// The Object Type Reference identifies a generic 
        /// category of a distributed object within a 
        /// category of related objects.
        /// </summary>
        public string ObjectTypeReference
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-003"); }
            set { Set("Iptc4xmpIIM:IIM2-003", value); }
        }
        
        /// <summary>
        /// Edit Status.
        /// The edit status usually reflects the 
        /// editorial workflow stage of a document or release.
        /// </summary>
        public string EditStatus
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-007"); }
            set { Set("Iptc4xmpIIM:IIM2-007", value); }
        }

        /// <summary>
        /// Urgency. 
        /// Specifies the editorial urgency of the content.
        /// </summary>
        public int? Urgency
        {
            get { return GetInt("Iptc4xmpIIM:IIM2-010"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM2-010", value); }
        }

        /// <summary>
        /// Category.
        /// Category code assigns an object to one, only, 
        /// subject category based on the provider
        /// profile. Controlled vocabulary.
        /// </summary>
        public string Category
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-015"); }
            set { Set("Iptc4xmpIIM:IIM2-015", value); }
        }

        /// <summary>
        /// Supplemental Categories.
        /// Supplemental Categories "further refines the 
        /// subject of an object", and may appear multiple times.
        /// </summary>
        public string[] SupplementalCategories
        {
            set { SetStringArray("Iptc4xmpIIM:IIM2-020", value, XmpArrayType.Unordered); }
        }

        /// <summary>
        /// Fixture Identifier. 
        /// Identifies objects that recur often and 
        /// predictably. Controlled vocabulary.
        /// </summary>
        public string FixtureIdentifier
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-022"); }
            set { Set("Iptc4xmpIIM:IIM2-022", value); }
        }

        /// <summary>
        /// Content Location Codes.
        /// Indicates the code of a country/geographical 
        /// location referenced by the content of the object. 
        /// </summary>
        public string[] ContentLocationCodes
        {
            set { SetStringArray("Iptc4xmpIIM:IIM2-026", value, XmpArrayType.Unordered); }
        }

        /// <summary>
        /// Content Location Names.
        /// Provides a full, publishable name of a country/geographical 
        /// location referenced by the content of the object.
        /// </summary>
        public string[] ContentLocationNames
        {
            set { SetStringArray("Iptc4xmpIIM:IIM2-027", value, XmpArrayType.Unordered); }
        }

        /// <summary>
        /// Release Date.
        /// Designates the earliest date when the provider 
        /// intends the object to be used.
        /// </summary>
        public DateTime? ReleaseDate
        {
            get { return GetDateTime("Iptc4xmpIIM:IIM2-030"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM2-030", value); }
        }

        /// <summary>
        /// Expiration Date.
        /// Designates the latest date when the provider 
        /// intends the object to be used.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return GetDateTime("Iptc4xmpIIM:IIM2-037"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM2-037", value); }
        }

        /// <summary>
        /// Action Advised. 
        /// Indicates the type of action that is suggested for the object.
        /// </summary>
        public string ActionAdvised
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-042"); }
            set { Set("Iptc4xmpIIM:IIM2-042", value); }
        }

        /// <summary>
        /// Reference Service.
        /// The service identified in any <see cref="ReferenceService"/>, 
        /// <see cref="ReferenceDate"/>, and <see cref="ReferenceNumber"/> 
        /// fields.
        /// </summary>
        public string ReferenceService
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-045"); }
            set { Set("Iptc4xmpIIM:IIM2-045", value); }
        }

        /// <summary>
        /// Reference Date.
        /// Date of the identified service <see cref="ReferenceService"/> record.
        /// </summary>
        public DateTime? ReferenceDate
        {
            get { return GetDateTime("Iptc4xmpIIM:IIM2-047"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM2-047", value); }
        }

        /// <summary>
        /// Reference Number.
        /// Identifies a prior release of the object.
        /// Eight numerical digits.
        /// </summary>
        public string ReferenceNumber
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-050"); }
            set { Set("Iptc4xmpIIM:IIM2-050", value); }
        }

        /// <summary>
        /// Digital Creation Date.
        /// Original date and time that the object was 
        /// digitally created.
        /// Part of the identifier across all versions of that object.
        /// </summary>
        public DateTime? DigitalCreationDate
        {
            get { return GetDateTime("Iptc4xmpIIM:IIM2-062"); }
            set { SetOptionalBool("Iptc4xmpIIM:IIM2-062", value); }
        }

        /// <summary>
        /// Originating Program. May be updated.
        /// The editorial tool that created, or last edited the object.
        /// </summary>
        public string OriginatingProgram
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-065"); }
            set { Set("Iptc4xmpIIM:IIM2-065", value); }
        }

        /// <summary>
        /// Program Version.
        /// </summary>
        public string ProgramVersion
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-070"); }
            set { Set("Iptc4xmpIIM:IIM2-070", value); }
        }

        /// <summary>
        /// Image Type.
        /// Identification of composition and color.
        /// </summary>
        public string ImageType
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-130"); }
            set { Set("Iptc4xmpIIM:IIM2-130", value); }
        }

        /// <summary>
        ///Image Orientation.
        /// Used in desktop publishing or photorealistic rendering applications
        ///to identify how to transpose the image to be successfully printed. 
        /// </summary>
        public string ImageOrientation
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-131"); }
            set { Set("Iptc4xmpIIM:IIM2-131", value); }
        }

        /// <summary>
        /// See <a href="https://iptc.org/std/Iptc4xmpCore/1.0/specification/XMP/">XMP Specification</a>.
        /// </summary>
        public string LanguageIdentifier
        {
            get { return GetComplex("Iptc4xmpIIM:IIM2-135"); }
            set { Set("Iptc4xmpIIM:IIM2-135", value); }
        }

        /// <summary>
        /// Sets the value of the specified tag.
        /// </summary>
        /// <param name="name">The tag name.</param>
        /// <param name="value">The tag value.</param>
        public override void Set(string name, string value)
        {
            // Names are matched exactly and case-sensitively, including the "Iptc4xmpIIM:" prefix.
            // A name spelled any other way skips both typed branches and is passed to the base
            // class as plain text.
            switch (name)
            {
                // These five keys are the ones the int? properties read with GetInt. A new numeric
                // field must be listed here too, or a string written through Set will not go
                // through SetInteger.
                case "Iptc4xmpIIM:IIM1-000":
                case "Iptc4xmpIIM:IIM1-020":
                case "Iptc4xmpIIM:IIM1-022":
                case "Iptc4xmpIIM:IIM1-060":
                case "Iptc4xmpIIM:IIM2-010":
                    SetInteger(name, value);
                    return;
                // These five keys are the ones the DateTime? properties read with GetDateTime. A
                // new date field must be added here so that string input goes through SetDate2.
                case "Iptc4xmpIIM:IIM1-070":
                case "Iptc4xmpIIM:IIM2-030":
                case "Iptc4xmpIIM:IIM2-037":
                case "Iptc4xmpIIM:IIM2-047":
                case "Iptc4xmpIIM:IIM2-062":
                    SetDate2(name, value);
                    return;
            }

            // Every key not listed above goes to the base class, including all the string
            // properties of this class, whose setters call this override.
            base.Set(name, value);
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated. Each enumeration
        /// runs the body again and builds new descriptor objects. Only the ten keys below receive
        /// descriptors, so other fields of this package carry no semantic tag.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Category (single value) and SupplementalCategories (array) both carry
            // Tags.Content.Subject, so a search by subject can return values from either field.
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpIIM:IIM2-015", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Subject });
            yield return XmpPropertyDescriptor.CreateArray("Iptc4xmpIIM:IIM2-020", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Subject });

            // The types here must agree with Set. IIM2-030, IIM2-037 and IIM2-062 are declared
            // XmpDate and are also routed through SetDate2. The date keys IIM1-070 and IIM2-047
            // get no descriptor.
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpIIM:IIM2-030", typeof(XmpDate), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Time.Published });
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpIIM:IIM2-037", typeof(XmpDate), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Time.Expired });
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpIIM:IIM2-062", typeof(XmpDate), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Time.Created });
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpIIM:IIM2-065", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Tool.Software });

            // Program name (IIM2-065) and program version (IIM2-070) are tagged separately, as
            // Software and SoftwareVersion.
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpIIM:IIM2-070", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Tool.SoftwareVersion });
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpIIM:IIM2-135", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Language });
            // Location names and location codes both carry Tags.PropertyType.Location, so a
            // location search matches either array.
            yield return XmpPropertyDescriptor.CreateArray("Iptc4xmpIIM:IIM2-027", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Location });
            yield return XmpPropertyDescriptor.CreateArray("Iptc4xmpIIM:IIM2-026", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Location });
        }
    }
}
