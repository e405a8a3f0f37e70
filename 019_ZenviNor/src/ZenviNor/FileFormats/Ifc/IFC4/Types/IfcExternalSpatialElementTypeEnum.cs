using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcExternalSpatialElementTypeEnum
    {
        EXTERNAL ,
        EXTERNAL_EARTH ,
        EXTERNAL_WATER ,
        EXTERNAL_FIRE ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcExternalSpatialElementTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
