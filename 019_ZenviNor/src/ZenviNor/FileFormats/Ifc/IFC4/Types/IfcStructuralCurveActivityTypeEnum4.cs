using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// Type of curve activity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcStructuralCurveActivityTypeEnum4
    {
        CONST,
        LINEAR,
        POLYGONAL,
        EQUIDISTANT,
        SINUS,
        PARABOLA,
        DISCRETE,
        USERDEFINED,
        NOTDEFINED
    }
}
