namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDocumentConfidentialityEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDocumentConfidentialityEnum
    {
        PUBLIC = 0,
        RESTRICTED = 1,
        CONFIDENTIAL = 2,
        PERSONAL = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
}
