namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDocumentConfidentialityEnum4X3
    {
        CONFIDENTIAL = 0,
        PERSONAL = 1,
        PUBLIC = 2,
        RESTRICTED = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }

}
