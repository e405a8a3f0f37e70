using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	/// <summary>
	/// The XMP namespace class.
	/// </summary>
	[ComVisible(false)]
	public static class XmpNamespaces
	{
        /// <summary>
        /// The XML namespace URI.
        /// </summary>
        public const string Xml = "http://www.w3.org/XML/1998/namespace";

        /// <summary>
        /// The RDF namespace URI.
        /// </summary>
        public const string Rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";

        /// <summary>
        /// The basic job namespace URI.
        /// </summary>
        public const string BasicJob = "http://ns.adobe.com/xap/1.0/bj/";

        /// <summary>
        /// The camera raw namespace URI.
        /// </summary>
        public const string CameraRaw = "http://ns.adobe.com/camera-raw-settings/1.0/";

        /// <summary>
        /// The Dublin Core namespace URI.
        /// </summary>
        public const string DublinCore = "http://purl.org/dc/elements/1.1/";

        /// <summary>
        /// The IPTC IIM namespace URI.
        /// </summary>
        public const string Iptc4XmpIim = "http://iptc.org/std/Iptc4xmpIIM/1.0/xmlns/";

        /// <summary>
        /// The IPTC core namespace URI.
        /// </summary>
        public const string Iptc4XmpCore = "http://iptc.org/std/Iptc4xmpCore/1.0/xmlns/";

        /// <summary>
        /// The IPTC extension namespace URI.
        /// </summary>
        public const string Iptc4XmpExt = "http://iptc.org/std/Iptc4xmpExt/2008-02-29/";

        /// <summary>
        /// The XMP basic namespace URI.
        /// </summary>
        public const string XmpBasic = "http://ns.adobe.com/xap/1.0/";

        /// <summary>
        /// The XMP rights namespace URI.
        /// </summary>
        public const string XmpRights = "http://ns.adobe.com/xap/1.0/rights/";

        /// <summary>
        /// The XMP media management namespace URI.
        /// </summary>
        public const string XmpMM = "http://ns.adobe.com/xap/1.0/mm/";

        /// <summary>
        /// The XMP dynamic media namespace URI.
        /// </summary>
        public const string XmpDM = "http://ns.adobe.com/xmp/1.0/DynamicMedia/";

        /// <summary>
        /// The PDF namespace URI.
        /// </summary>
        public const string Pdf = "http://ns.adobe.com/pdf/1.3/";

        /// <summary>
        /// The Photoshop namespace URI.
        /// </summary>
        public const string Photoshop = "http://ns.adobe.com/photoshop/1.0/";

        /// <summary>
        /// The XMP paged text namespace URI.
        /// </summary>
        public const string PagedText = "http://ns.adobe.com/xap/1.0/t/pg/";

        /// <summary>
        /// The XMP graphics namespace URI.
        /// </summary>
        public const string XmpGraphics = "http://ns.adobe.com/xap/1.0/g/";

        /// <summary>
        /// The XMP graphics thumbnail namespace URI.
        /// </summary>
        public const string XmpGraphicsThumbnail = "http://ns.adobe.com/xap/1.0/g/img/";

        /// <summary>
        /// The XMP font namespace URI.
        /// </summary>
        public const string XmpTypeFont = "http://ns.adobe.com/xap/1.0/sType/Font#";

        /// <summary>
        /// The XMP dimension namespace URI.
        /// </summary>
        public const string XmpTypeDimensions = "http://ns.adobe.com/xap/1.0/sType/Dimensions#";

        /// <summary>
        /// The XMP resource reference namespace URI.
        /// </summary>
        public const string XmpTypeResourceRef = "http://ns.adobe.com/xap/1.0/sType/ResourceRef#";

        /// <summary>
        /// The XMP resource event namespace URI.
        /// </summary>
        public const string XmpTypeResourceEvent = "http://ns.adobe.com/xap/1.0/sType/ResourceEvent#";

        /// <summary>
        /// The XMP version namespace URI.
        /// </summary>
        public const string XmpTypeVersion = "http://ns.adobe.com/xap/1.0/sType/Version#";

        /// <summary>
        /// The XMP job namespace URI.
        /// </summary>
        public const string XmpTypeJob = "http://ns.adobe.com/xap/1.0/sType/Job#";
    }
}
