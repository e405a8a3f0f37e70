namespace GalnoRas.Metadata.Standards.Xmp
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents the object which encapsulates "stJob" XMP structure.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpJob : XmpComplexType
    {
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        public string ID
        {
            // All three job fields are free text, and none is validated here.
            get { return GetString("stJob:id"); }
            set { SetText("stJob:id", value); }
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        public string Name
        {
            get { return GetString("stJob:name"); }
            set { SetText("stJob:name", value); }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        public string Url
        {
            get { return GetString("stJob:url"); }
            set { SetText("stJob:url", value); }
        }

        /// <summary>
        /// Gets the definition of the object.
        /// </summary>
        /// <returns>
        /// Returns the definition of the object.
        /// </returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // The order and text type here must match the three properties above. Each is declared
            // with full access.
            yield return XmpPropertyDescriptor.CreateScalar("stJob:id", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stJob:name", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stJob:url", typeof(XmpText), PropertyAccessLevels.Full);
        }
    }
}
