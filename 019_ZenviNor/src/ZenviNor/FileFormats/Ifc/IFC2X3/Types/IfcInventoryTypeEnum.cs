/*
 * Enumerates three inventory kinds (0 to 2), plus USERDEFINED (3) and NOTDEFINED (4), all with
 * explicit integers.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcInventoryTypeEnum
    {
        
        ASSETINVENTORY = 0,
        
        SPACEINVENTORY = 1,
        
        FURNITUREINVENTORY = 2,
        
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
