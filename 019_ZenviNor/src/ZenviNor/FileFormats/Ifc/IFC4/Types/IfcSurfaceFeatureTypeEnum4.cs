using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Type of a surface feature, possibly being notational rather than physical.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcSurfaceFeatureTypeEnum4
    {
        MARK,
        TAG,
        TREATMENT,
        USERDEFINED,
        NOTDEFINED

    }
}
