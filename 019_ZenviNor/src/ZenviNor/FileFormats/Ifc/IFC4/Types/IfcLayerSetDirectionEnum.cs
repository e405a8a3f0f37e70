using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLayerSetDirectionEnum
    {
        AXIS1 ,
        AXIS2 ,
        AXIS3 ,
    } //--enum IfcLayerSetDirectionEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
