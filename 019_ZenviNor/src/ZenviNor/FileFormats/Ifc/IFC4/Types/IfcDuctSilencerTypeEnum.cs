using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDuctSilencerTypeEnum
    {
        FLATOVAL ,
        RECTANGULAR ,
        ROUND ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDuctSilencerTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
