/*
 * XMP support types: a contract for objects carrying an XMP packet, a contract for values that
 * render as XML text, the namespace URIs of the standard schemas, and the three kinds of XMP
 * array.
 */
namespace SelneNo.Xmp
{
    public interface IHasXmpData : IHasMetadata
    {
        XmpPacketWrapper XmpData { get; set; }
    }

    public interface IXmlValue
    {
        string GetXmlValue();
    }

    /// <summary>
    /// These are const strings, so they are copied into calling assemblies at compile time;
    /// changing one requires those callers to be rebuilt.
    /// </summary>
    public static class Namespaces
    {
        public const string XmpGraphics = "http://ns.adobe.com/xap/1.0/g/";
        public const string XmpGraphicsThumbnail = "http://ns.adobe.com/xap/1.0/g/img/";
        public const string XmpTypeFont = "http://ns.adobe.com/xap/1.0/sType/Font#";
        public const string XmpTypeDimensions = "http://ns.adobe.com/xap/1.0/sType/Dimensions#";
        public const string XmpTypeResourceRef = "http://ns.adobe.com/xap/1.0/sType/ResourceRef#";
        public const string XmpTypeResourceEvent = "http://ns.adobe.com/xap/1.0/sType/ResourceEvent#";
        public const string XmpTypeVersion = "http://ns.adobe.com/xap/1.0/sType/Version#";
        /// <summary>
        /// The namespace bound to the reserved xml prefix, as used for attributes such as xml:lang.
        /// </summary>
        public const string Xml = "http://www.w3.org/XML/1998/namespace";
        public const string Rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        public const string DublinCore = "http://purl.org/dc/elements/1.1/";
        public const string XmpBasic = "http://ns.adobe.com/xap/1.0/";
        public const string XmpRights = "http://ns.adobe.com/xap/1.0/rights/";
        public const string XmpMm = "http://ns.adobe.com/xap/1.0/mm/";
        public const string XmpDm = "http://ns.adobe.com/xmp/1.0/DynamicMedia/";
        public const string Pdf = "http://ns.adobe.com/pdf/1.3/";
        public const string Photoshop = "http://ns.adobe.com/photoshop/1.0/";
        public const string Dicom = "https://dicom.nema.org/medical/dicom/";
    }

    /// <summary>
    /// These correspond to the RDF containers rdf:Bag, rdf:Seq and rdf:Alt, which XMP uses for
    /// unordered, ordered and alternative arrays.
    /// </summary>
    public enum XmpArrayType
    {
        UNORDERED = 0,
        ORDERED = 1,
        ALTERNATIVE = 2
    }
}
