namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCondenserTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCondenserTypeEnum
    {
        WATERCOOLEDSHELLTUBE = 0,
        WATERCOOLEDSHELLCOIL = 1,
        WATERCOOLEDTUBEINTUBE = 2,
        WATERCOOLEDBRAZEDPLATE = 3,
        AIRCOOLED = 4,
        EVAPORATIVECOOLED = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }
}
