using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Specifies a type for a spatial zone.
    /// </summary>
    /// <remarks>
    /// NOTE: The use of the term spatial zone is general, and is not intended to inherit any associations with or
    /// between elements and spaces.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcSpatialZoneTypeEnum4
    {
        CONSTRUCTION,
        FIRESAFETY,
        LIGHTING,
        OCCUPANCY,
        SECURITY,
        THERMAL,
        TRANSPORT,
        VENTILATION,
        USERDEFINED,
        NOTDEFINED

    }
}
