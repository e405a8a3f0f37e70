namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcBeamTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBeamTypeEnum
    {
        BEAM = 0,
        JOIST = 1,
        LINTEL = 2,
        T_BEAM = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
}
