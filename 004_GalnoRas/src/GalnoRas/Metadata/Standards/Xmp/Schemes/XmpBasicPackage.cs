using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    /// <summary>
    /// Represents XMP Basic package specification.
    /// The XMP Basic schema provides a collection of basic property descriptions that are usable in many applications.
    /// This schema includes properties originally defined as part of Adobe's XAP specification,
    /// which was used in Adobe applications prior to the adoption of XMP.
    /// <para>Specification namespace: http://ns.adobe.com/xap/1.0/ </para>
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpBasicPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpBasicPackage"/> class, with the "xmp" prefix and the <see cref="XmpNamespaces.XmpBasic"/> namespace.
        /// </summary>
        public XmpBasicPackage()
            : base("xmp", XmpNamespaces.XmpBasic)
        {
        }

        #region Static Constants

        /// <summary>
        /// The number to be treated as an item is rated with reject.
        /// </summary>
        public const Single RatingRejected = -1;

        /// <summary>
        /// The number to be treated as the lower bound of rating scale.
        /// The lower bound number to be treated as an item has no rating.
        /// </summary>
        public const Single RatingMin = 0;
        /// <summary>
        /// The number to be treated as the upper bound of rating scale.
        /// The upper bound number to be treated as an item is rated the best.
        /// </summary>
        public const Single RatingMax = 5;

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the base URL for relative URLs in the document content.
        /// </summary>
        /// <value>The base URL for relative URLs in the document content.</value>
        public string BaseUrl
        {
            get { return GetComplex("xmp:BaseURL"); }
            set { Set("xmp:BaseURL", value ); }
        }

        /// <summary>
        /// Gets or sets the date and time at which the resource was created.
        /// </summary>
        /// <value>The date and time at which the resource was created.</value>
        /// <remarks>Date is parsed using "yyyy-MM-ddTHH:mm:ss" format.</remarks>
        public DateTime? CreateDate
        {
            get { return GetDateTime("xmp:CreateDate"); }
            // The fixed format keeps whole seconds and no offset, so fractional seconds and the
            // DateTime kind are not written. MetadataDate and ModifyDate use the same format.
            set { SetOptionalDateWithFormat("xmp:CreateDate", value, "yyyy-MM-ddTHH:mm:ss"); }
        }

        /// <summary>
        /// Gets or sets an identifier of an application that was used to create the original document from which the
        /// resource was created.
        /// </summary>
        /// <value>An application that was used to create the original document from which the resource was created.
        /// </value>
        public string CreatorTool
        {
            get { return GetComplex("xmp:CreatorTool"); }
            set { Set("xmp:CreatorTool", value); }
        }

        /// <summary>
        /// Sets the identifiers.
        /// </summary>
        /// <value>An unordered array of text strings that unambiguously identify the resource within a specific
        /// context.</value>
        public string[] Identifiers
        {
            // The property is write-only. The XMP name is singular ("xmp:Identifier") while the
            // member is plural, and it must match the array descriptor below.
            set { SetStringArray("xmp:Identifier", value, XmpArrayType.Unordered); }
        }

        /// <summary>
        /// Gets or sets a word or a short phrase that identifies a resource as a member of a user-defined collection.
        /// </summary>
        /// <value>A short phrase that identifies a resource as a member of a user-defined collection.</value>
        public string Label
        {
            get { return GetComplex("xmp:Label"); }
            set { Set("xmp:Label", value ); }
        }

        /// <summary>
        /// Gets or sets the date and time that any metadata for this resource was last changed.
        /// </summary>
        /// <value>The date and time that any metadata for this resource was last changed.</value>
        /// <remarks>Date is parsed using "yyyy-MM-ddTHH:mm:ss" format.</remarks>
        public DateTime? MetadataDate
        {
            get { return GetDateTime("xmp:MetadataDate"); }
            set { SetOptionalDateWithFormat("xmp:MetadataDate", value, "yyyy-MM-ddTHH:mm:ss"); }
        }

        /// <summary>
        /// Gets or sets the date and time the resource was last modified.
        /// </summary>
        /// <value>The date and time that the resource was last modified.</value>
        /// <remarks>Date is parsed using "yyyy-MM-ddTHH:mm:ss" format.</remarks>
        public DateTime? ModifyDate
        {
            get { return GetDateTime("xmp:ModifyDate"); }
            set { SetOptionalDateWithFormat("xmp:ModifyDate", value, "yyyy-MM-ddTHH:mm:ss"); }
        }

        /// <summary>
        /// Gets or sets a simple, informal name for the resource.
        /// </summary>
        /// <value>A simple, informal name for the resource.</value>
        public string Nickname
        {
            get { return GetComplex("xmp:Nickname"); }
            set { Set("xmp:Nickname", value ); }
        }

        /// <summary>
        /// Gets or sets a value that identifies the popularity of an item, represented by a number.
        /// The number shall be within the range as specified by RatingMin and RatingMax, or set it 
        /// equals to RatingRejected means the item is rated with rejected.
        /// </summary>
        /// <value>A number that identifies rating of the resource.</value>
        public double Rating
        {
            // A missing xmp:Rating reads as 0, which equals RatingMin ("no rating"), so an absent
            // rating and an explicit zero look the same to callers.
            get { return NullableExtensions.ValueOrDefault(GetRational("xmp:Rating"), 0d); }
            set { Set("xmp:Rating", value ); }
        }

        /// <summary>
        /// Gets or sets an alternative array of thumbnail images for a resource.
        /// The first image of an alternative array has informational sense and should be ignored.
        /// </summary>
        /// <value>The alternative array of thumbnail images for a resource.</value>
        public XmpThumbnail[] Thumbnails
        {
            set 
            { 
                // Thumbnails are wrapped as an Alternative array, matching the array type declared
                // in GetPropertyDescriptors. There is no getter; reading goes through the generic
                // package access.
                XmpArray array = XmpArray.From(value, XmpArrayType.Alternative);
                Set("xmp:Thumbnails", array);
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Sets the specified property element as string value.
        /// </summary>
        /// <param name="name">A property name.</param>
        /// <param name="value">A property value.</param>
        public override void Set(string name, string value)
        {
            // String writes to the date and rating names are sent to typed setters rather than
            // stored as plain text. The case labels must match the names used in the accessors and
            // descriptors exactly, or the value falls through to base.Set.
            switch (name)
            {
                case "xmp:CreateDate":
                case "xmp:MetadataDate":
                case "xmp:ModifyDate": SetDate2(name, value); break;
                case "xmp:Rating": SetReal(name, value); break;
                default: base.Set(name, value); break;
            }
        }
        #endregion
        #region Package members

        /// <summary>
        /// Gives xmp:Thumbnails items the XmpThumbnail type when a complex value is built. This
        /// must stay in step with the XmpThumbnail element type in the Thumbnails descriptor.
        /// </summary>
        internal override XmpComplexType CreateComplexType(string propertyPath)
        {
            switch (propertyPath)
            {
                case "xmp:Thumbnails": return new XmpThumbnail();
                    
                default: return base.CreateComplexType(propertyPath);                    
            }
        }

        /// <summary>
        /// Each path here must equal the literal used by the matching accessor. The tags decide
        /// which search categories a property shows up under.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar("xmp:BaseURL", typeof(XmpText), PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.PropertyType.Link });
            yield return XmpPropertyDescriptor.CreateScalar("xmp:CreateDate", typeof(XmpDate), PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Time.Created });
            yield return XmpPropertyDescriptor.CreateScalar("xmp:CreatorTool", typeof(XmpText), PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Tool.Software });
            yield return XmpPropertyDescriptor.CreateArray("xmp:Identifier", typeof(XmpText), 
                XmpArrayType.Unordered, PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Identifier });
            // An empty tag array means Label, and likewise MetadataDate and Nickname, are not
            // reachable through any tag lookup.
            yield return XmpPropertyDescriptor.CreateScalar("xmp:Label", typeof(XmpText), PropertyAccessLevels.Full,
                Array.Empty<PropertyTag>());
            yield return XmpPropertyDescriptor.CreateScalar("xmp:MetadataDate", typeof(XmpDate), PropertyAccessLevels.Full,
                Array.Empty<PropertyTag>());
            yield return XmpPropertyDescriptor.CreateScalar("xmp:ModifyDate", typeof(XmpDate), PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Time.Modified });
            yield return XmpPropertyDescriptor.CreateScalar("xmp:Nickname", typeof(XmpText), PropertyAccessLevels.Full,
                Array.Empty<PropertyTag>());
            // Declared as XmpReal so that fractional ratings and RatingRejected (-1) fit the same
            // type.
            yield return XmpPropertyDescriptor.CreateScalar("xmp:Rating", typeof(XmpReal), PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Content.Rating });
            // Unlike the other properties, thumbnails are declared with the Remove access level
            // only, not Full.
            yield return XmpPropertyDescriptor.CreateArray("xmp:Thumbnails", typeof(XmpThumbnail), 
                XmpArrayType.Alternative, PropertyAccessLevels.Remove, new PropertyTag[] { Tags.Content.Thumbnail });      
        }
        #endregion
    }
}
