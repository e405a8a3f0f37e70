namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    /// <summary>
    /// DEFINITION:   Identifies the type of action taken via an external interface to request that the receiver sends a
    /// message via the external interface.
    /// </summary>
    /// <remarks>
    /// IFC2X4 CHANGE:New type
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcActionRequestTypeEnum4X3
    {
        EMAIL,
        FAX,
        PHONE,
        POST,
        VERBAL,
        USERDEFINED,
        NOTDEFINED

    }
}
