namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using GalnoRas.Metadata.Common;
    using System;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Provides access to the IPTC extension properties.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpIptcExtensionPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpIptcExtensionPackage"/> class, with the "Iptc4xmpExt" prefix and the <see cref="XmpNamespaces.Iptc4XmpExt"/> namespace.
        /// </summary>
        public XmpIptcExtensionPackage()
            : base("Iptc4xmpExt", XmpNamespaces.Iptc4XmpExt)
        {
        }

        #region Iptc4xmpExt namespace properties

        /// <summary>
        /// Gets or sets the free text field for all model sex, body type, facial characteristics, body characteristics, clothing, other feature information describing the model.
        /// </summary>
        /// <value>
        /// The additional model information.
        /// </value>
        public string AdditionalModelInformation
        {
            get => GetComplex("Iptc4xmpExt:AddlModelInfo");
            set => Set("Iptc4xmpExt:AddlModelInfo", value);
        }

        /// <summary>
        /// Sets the persons in the image.
        /// </summary>
        /// <value>
        /// The name of the persons in image.
        /// </value>
        /// <remarks>Use to name persons recognized in content. An identifiable name or names of person(s) recognized in the image. Filterable as keywords. See Thesaurus. Shared
        /// attributes with Personality Brain HIERARCHY of terms, used with fields in a Name tab. Optional.</remarks>
        public string[] PersonsInImage
        {
            // This property is write-only. Names are stored as an unordered array, so the order
            // given by the caller carries no meaning once stored.
            set => SetStringArray("Iptc4xmpExt:PersonInImage", value, XmpArrayType.Unordered);
        }

        /// <summary>
        /// <para>Gets or sets the human assigned, globally unique ID number describing this digital image asset. Producers are allowed to re-use
        /// this ID for derivative files based on the same original. A unique identifier is required for registration of images with a Rights
        /// Registry. For previous  discussion, see the whitepaper, Descriptive Metadata for Photo and Images Metadata Working Group.
        /// Integrating Metadata into the Digital Photo Chain: A Workshop for Industry and Developers, May 2007.</para>
        /// <para>Recommended best practices: RFC 4122 XMP IPTC Extension Specification, Version 1.2 May 2010
        /// &#xA0;&#xA0;&#xA0;Official IPTC.org page 24
        /// </para>
        /// </summary>
        /// <value>
        /// The digital image GUID.
        /// </value>
        /// <remarks>
        /// <para>Example valid proprietory guid formats:
        /// <br/><br/>
        /// Example valid format: n002c45ab76990c9eb0e00a0b11ea2986
        /// <br/><br/>
        /// Example valid format: 01234567-89AB-CDEF-0123-456789ABCDEF
        /// </para>
        /// <para>Example valid format GUID with urn:uuid: “urn:uuid:
        /// 601A6BFE-C257-462E-B9F3-4A9EB8C2545B”
        /// </para>
        /// </remarks>
        public string DigitalImageGuid
        {
            get => GetComplex("Iptc4xmpExt:DigImageGUID");
            set => Set("Iptc4xmpExt:DigImageGUID", value);
        }

        /// <summary>
        /// Gets or sets an IPTC enumerated value identifying the source type for this digital media.
        /// </summary>
        /// <value>
        /// The source type of the digital.
        /// </value>
        public string DigitalSourceType
        {
            get => GetComplex("Iptc4xmpExt:DigitalSourceType");
            set => Set("Iptc4xmpExt:DigitalSourceType", value);
        }

        /// <summary>
        /// Gets or sets human-readable text conveying information about the occurrence of an event directly featured in the content.
        /// </summary>
        /// <value>
        /// The event.
        /// </value>
        public XmpLangAlt Event
        {
            get => GetLangAlt("Iptc4xmpExt:Event");
            // The cast to XmpArray sends the value through the array overload of Set overridden in
            // this class. Because the name is not ModelAge, it ends up in the base array setter.
            set => Set("Iptc4xmpExt:Event", (XmpArray)value);
        }

        /// <summary>
        /// Gets or sets latest timestamp of any metadata change to this image.
        /// </summary>
        /// <value>
        /// The last time when the item's metadata was edited.
        /// </value>
        /// <remarks>
        /// Format: yyyy-MM-ddTHH:mm:ss
        /// </remarks>
        public DateTime? IptcLastEdited
        {
            get => GetDateTime("Iptc4xmpExt:IptcLastEdited");
            // Writing uses a fixed pattern with whole seconds and no offset. Fractional seconds
            // and any time zone information in the DateTime are therefore not written, and a later
            // read returns at most second precision. The pattern must stay in step with the
            // IptcLastEdited case in Set(string, string).
            set => SetOptionalDateWithFormat("Iptc4xmpExt:IptcLastEdited", value, "yyyy-MM-ddTHH:mm:ss");
        }

        /// <summary>
        /// Gets or sets maximum available height in pixels of the original photo as taken by the camera including full original surrounds for back/fill, before any in-camera cropping.
        /// </summary>
        /// <value>
        /// The maximum available height.
        /// </value>
        public int? MaxAvailableHeight
        {
            get => GetInt("Iptc4xmpExt:MaxAvailHeight");
            set => SetOptionalBool("Iptc4xmpExt:MaxAvailHeight", value);
        }

        /// <summary>
        /// Gets or sets maximum available width in pixels of the original photo as taken by the camera in pixels including full original surrounds for back/fill, before any in-camera cropping.
        /// </summary>
        /// <value>
        /// The maximum available width.
        /// </value>
        public int? MaxAvailableWidth
        {
            get => GetInt("Iptc4xmpExt:MaxAvailWidth");
            set => SetOptionalBool("Iptc4xmpExt:MaxAvailWidth", value);
        }

        /// <summary>
        /// Sets the codes of the organisations shown in the image.
        /// </summary>
        /// <value>
        /// The organisation in image code.
        /// </value>
        /// <remarks>
        /// <para>Free text.</para>
        /// <para>
        /// 0-3 items in XMP, but only 0-1 items are expected to be
        /// used.<br/><br/>Use if PersonInImage needs to be related to an
        /// Organization or if you only want a single Organization to
        /// be covered.<br/><br/>For some usages it is not
        /// recommended to use the Code tag.
        /// </para>
        /// </remarks>
        public string[] OrganisationInImageCodes
        {
            // This property is write-only. Codes are stored as an unordered array, matching the
            // OrganisationInImageCode descriptor.
            set => SetStringArray("Iptc4xmpExt:OrganisationInImageCode", value, XmpArrayType.Unordered);
        }

        /// <summary>
        /// Sets the organisations shown in the image.
        /// </summary>
        /// <value>
        /// The organisation in image names.
        /// </value>
        /// <remarks>
        /// Use to name organizations recognized in content.
        /// <para>Name of an organization recognized in the image. Suggested use is to differentiate like names, such as to name organizations recognized in content with multiple locations such as ImageSeek or ImageBrain, or to name a business recognized in image content if metadata owner is not a business but content is sponsored content.</para>
        /// </remarks>
        public string[] OrganisationInImageNames
        {
            // This property is write-only. Names are stored as an unordered array, matching the
            // OrganisationInImageName descriptor.
            set => SetStringArray("Iptc4xmpExt:OrganisationInImageName", value, XmpArrayType.Unordered);
        }

        /// <summary>
        /// Gets or sets the ages of the persons shown in the image at the time the image was created.
        /// </summary>
        /// <value>
        /// The age of model.
        /// </value>
        /// <remarks>
        /// Use to estimate age of persons recognized in content.
        /// <br/><br/>Free text but should be the numbers 0-137.
        /// </remarks>
        public int[] AgesOfModels
        {
            get => GetIntegerArray("Iptc4xmpExt:ModelAge");
            // Ages are written as an unordered integer array and read back through
            // GetIntegerArray. The descriptor for ModelAge declares XmpInteger elements, which
            // keeps search typing consistent with this setter.
            set => SetIntArray("Iptc4xmpExt:ModelAge", value, XmpArrayType.Unordered);
        }

        #endregion

        /// <summary>
        /// <para>
        /// Sets a text value for the given property.
        /// </para>
        /// <para>
        /// Integer and date properties are stored with their own types.
        /// </para>
        /// </summary>
        /// <param name="name">
        /// The property name.
        /// </param>
        /// <param name="value">
        /// The property value.
        /// </param>
        /// <seealso cref="XmpIptcExtensionPackage.Set(string, XmpArray)"/>
        public override void Set(string name, string value)
        {
            // Text input is routed by exact, case-sensitive name. The two maximum dimension names
            // are stored as integers and IptcLastEdited as a date, so passing either kind of name
            // as a string still yields a typed value. Every other name falls through to the base
            // text setter unchanged.
            switch (name)
            {
                case "Iptc4xmpExt:MaxAvailHeight":
                case "Iptc4xmpExt:MaxAvailWidth":
                    SetInteger(name, value);
                    break;
                case "Iptc4xmpExt:IptcLastEdited":
                    SetDate2(name, value);
                    break;
                default:
                    base.Set(name, value);
                    break;
            }
        }

        /// <summary>
        /// <para>
        /// Sets an array of values for the given property.
        /// </para>
        /// </summary>
        /// <param name="name">
        /// The property name.
        /// </param>
        /// <param name="value">
        /// The property value.
        /// </param>
        /// <seealso cref="XmpIptcExtensionPackage.Set(string, string)"/>
        public override void Set(string name, XmpArray value)
        {
            // Only ModelAge goes through SetSequenceArray, and it returns early so the base setter
            // is not also applied. Every other array name, including the Event language
            // alternative cast from XmpLangAlt, reaches the base array setter.
            if (name == "Iptc4xmpExt:ModelAge")
            {
                SetSequenceArray(name, value);
                return;
            }
            base.Set(name, value);
        }

        /// <summary>
        /// Search descriptors for this namespace. AddlModelInfo, ModelAge and PersonInImage all
        /// share the Person.Model tag, so a search by that tag returns all three. The organisation
        /// code and name arrays share Corporate.Company. Each array entry is declared unordered to
        /// match its setter.
        /// </summary>
        internal override System.Collections.Generic.IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpExt:AddlModelInfo", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Person.Model });
            yield return XmpPropertyDescriptor.CreateArray("Iptc4xmpExt:OrganisationInImageCode", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Corporate.Company });
            yield return XmpPropertyDescriptor.CreateArray("Iptc4xmpExt:OrganisationInImageName", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Corporate.Company });
            yield return XmpPropertyDescriptor.CreateArray("Iptc4xmpExt:ModelAge", typeof(XmpInteger), XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Person.Model });
            yield return XmpPropertyDescriptor.CreateArray("Iptc4xmpExt:PersonInImage", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Person.Model });
            yield return XmpPropertyDescriptor.CreateScalar("Iptc4xmpExt:DigImageGUID", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Identifier });
        }
    }
}
