namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Describes information about rights management applied to a resource.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpRightsManagementPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpRightsManagementPackage"/> class, with the "xmpRights" prefix and the <see cref="XmpNamespaces.XmpRights"/> namespace.
        /// </summary>
        public XmpRightsManagementPackage()
            : base("xmpRights", XmpNamespaces.XmpRights)
        {
        }

        /// <summary>
        /// Gets or sets the URL to a digital certificate.
        /// </summary>
        public string Certificate
        {
            get => GetComplex("xmpRights:Certificate");
            set => Set("xmpRights:Certificate", value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the resource is rights-managed.
        /// </summary>
        public bool? Marked
        {
            get => GetBool("xmpRights:Marked");
            set => SetOptionalBool("xmpRights:Marked", value);
        }

        /// <summary>
        /// Sets owners' names.
        /// </summary>
        public string[] Owners
        {
            // The key is the singular "xmpRights:Owner", as in GetDescriptors. The array is
            // unordered there too, and both must stay in step.
            set => SetStringArray("xmpRights:Owner", value, XmpArrayType.Unordered);
        }

        /// <summary>
        /// Gets or sets the Web URL to a statement of such usage terms.
        /// </summary>
        public XmpLangAlt UsageTerms
        {
            get => GetLangAlt("xmpRights:UsageTerms");
            set => Set("xmpRights:UsageTerms", value);
        }

        /// <summary>
        /// Gets or sets the Web URL to a rights management statement.
        /// This can be used if the rights are managed through a web site instead of specified physically.
        /// </summary>
        public string WebStatement
        {
            get => GetComplex("xmpRights:WebStatement");
            set => Set("xmpRights:WebStatement", value);
        }

        /// <summary>
        /// Sets or creates the property with the specified name and value.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="value">Property value.</param>
        public override void Set(string name, string value)
        {
            // Marked is the only boolean in this schema. Its string form goes through SetBoolean
            // so the stored value matches the bool? read by the Marked property. Other names go to
            // the base class.
            if (name == "xmpRights:Marked")
            {
                SetBoolean(name, value);
            }
            else
            {
                base.Set(name, value);
            }
        }

        /// <summary>
        /// UsageTerms holds one text per language, so it is declared with CreateLangAlt rather than
        /// as a scalar.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar("xmpRights:Certificate", typeof(XmpText), PropertyAccessLevels.Full, Tags.Legal.Copyright, Tags.PropertyType.Link);
            yield return XmpPropertyDescriptor.CreateScalar("xmpRights:Marked", typeof(XmpBoolean), PropertyAccessLevels.Full, Tags.Legal.Copyright);
            yield return XmpPropertyDescriptor.CreateArray("xmpRights:Owner", typeof(XmpText), XmpArrayType.Unordered, PropertyAccessLevels.Full, Tags.Legal.Owner);
            yield return XmpPropertyDescriptor.CreateLangAlt("xmpRights:UsageTerms", PropertyAccessLevels.Full, Tags.Legal.UsageTerms);
            yield return XmpPropertyDescriptor.CreateScalar("xmpRights:WebStatement", typeof(XmpText), PropertyAccessLevels.Full, Tags.Legal.Copyright, Tags.PropertyType.Link);
        }
    }
}
