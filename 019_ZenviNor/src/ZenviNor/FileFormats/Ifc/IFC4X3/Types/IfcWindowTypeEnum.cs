using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    /// <summary> Enumerations provide a facility for ENUMERATION_TYPE and BINARY_TYPE as found in the EXPRESS schema. See also: 
    /// <LI> http://www.buildingsmart-tech.org/ifc/IFC_Release/Alpha_Draft_4/final/html/link/ifcwindowtypeenum.htm </LI>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcWindowTypeEnum
    {
        LIGHTDOME,
        SKYLIGHT,
        WINDOW,
        USERDEFINED,
        NOTDEFINED
    }
}
