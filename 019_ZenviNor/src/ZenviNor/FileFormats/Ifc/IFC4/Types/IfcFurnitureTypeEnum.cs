using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFurnitureTypeEnum
    {
        CHAIR ,
        TABLE ,
        DESK ,
        BED ,
        FILECABINET ,
        SHELF ,
        SOFA ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcFurnitureTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
