using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLogicalOperatorEnum
    {
        LOGICALAND ,
        LOGICALOR ,
        LOGICALXOR ,
        LOGICALNOTAND ,
        LOGICALNOTOR ,
    } //--enum IfcLogicalOperatorEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
