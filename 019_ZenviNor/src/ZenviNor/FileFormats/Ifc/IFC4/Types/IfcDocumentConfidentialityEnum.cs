using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDocumentConfidentialityEnum
    {
        PUBLIC ,
        RESTRICTED ,
        CONFIDENTIAL ,
        PERSONAL ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDocumentConfidentialityEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
