namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDoorStyleConstructionEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDoorStyleConstructionEnum
    {
        ALUMINIUM = 0,
        HIGH_GRADE_STEEL = 1,
        STEEL = 2,
        WOOD = 3,
        ALUMINIUM_WOOD = 4,
        ALUMINIUM_PLASTIC = 5,
        PLASTIC = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }
}
