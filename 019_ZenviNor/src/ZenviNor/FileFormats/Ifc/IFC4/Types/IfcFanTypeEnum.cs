using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFanTypeEnum
    {
        CENTRIFUGALFORWARDCURVED ,
        CENTRIFUGALRADIAL ,
        CENTRIFUGALBACKWARDINCLINEDCURVED ,
        CENTRIFUGALAIRFOIL ,
        TUBEAXIAL ,
        VANEAXIAL ,
        PROPELLORAXIAL ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcFanTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
