namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcConstraintEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcConstraintEnum
    {
        HARD = 0,
        SOFT = 1,
        ADVISORY = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
}
