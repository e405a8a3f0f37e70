namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDoorPanelOperationEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDoorPanelOperationEnum
    {
        SWINGING = 0,
        DOUBLE_ACTING = 1,
        SLIDING = 2,
        FOLDING = 3,
        REVOLVING = 4,
        ROLLINGUP = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }
}
