using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDocumentStatusEnum
    {
        DRAFT ,
        FINALDRAFT ,
        FINAL ,
        REVISION ,
        NOTDEFINED ,
    } //--enum IfcDocumentStatusEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
