using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Type of surface activity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcStructuralSurfaceActivityTypeEnum4
    {
        CONST,
        BILINEAR,
        DISCRETE,
        ISOCONTOUR,
        USERDEFINED,
        NOTDEFINED
    }
}
