using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDoorPanelOperationEnum
    {
        SWINGING ,
        DOUBLE_ACTING ,
        SLIDING ,
        FOLDING ,
        REVOLVING ,
        ROLLINGUP ,
        FIXEDPANEL ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDoorPanelOperationEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
