namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDuctSilencerTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDuctSilencerTypeEnum
    {
        FLATOVAL = 0,
        RECTANGULAR = 1,
        ROUND = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
}
