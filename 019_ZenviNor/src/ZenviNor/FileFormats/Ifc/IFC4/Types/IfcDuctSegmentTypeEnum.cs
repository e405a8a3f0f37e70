using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDuctSegmentTypeEnum
    {
        RIGIDSEGMENT ,
        FLEXIBLESEGMENT ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDuctSegmentTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
