using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDoorPanelPositionEnum
    {
        LEFT ,
        MIDDLE ,
        RIGHT ,
        NOTDEFINED ,
    } //--enum IfcDoorPanelPositionEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
