/*
 * Contract for rendering a value as XMP text; the XmpValueType numbers match XmlNodeType Element
 * (1) and Text (3).
 */
namespace SelneNo.Xmp.Types
{
    public interface IXmpType
    {
        string GetXmpRepresentation();
    }

    public enum XmpValueType
    {
        Text = 3,
        Element = 1
    }
}
