using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcInventoryTypeEnum
    {
        ASSETINVENTORY ,
        SPACEINVENTORY ,
        FURNITUREINVENTORY ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcInventoryTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
