using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    /// <summary> Enumerations provide a facility for ENUMERATION_TYPE and BINARY_TYPE as found in the EXPRESS schema. See also: 
    /// <LI> http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcworkscheduletypeenum.htm </LI>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcWorkScheduleTypeEnum
    {
        ACTUAL,
        BASELINE,
        PLANNED,
        USERDEFINED,
        NOTDEFINED
    }
}
