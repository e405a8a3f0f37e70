namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcAlarmTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAlarmTypeEnum
    {
        BELL = 0,
        BREAKGLASSBUTTON = 1,
        LIGHT = 2,
        MANUALPULLBOX = 3,
        SIREN = 4,
        WHISTLE = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }
}
