using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricGeneratorTypeEnum
    {
        CHP ,
        ENGINEGENERATOR ,
        STANDALONE ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcElectricGeneratorTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
