using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDiscreteAccessoryTypeEnum
    {
        ANCHORPLATE ,
        BRACKET ,
        SHOE ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDiscreteAccessoryTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
