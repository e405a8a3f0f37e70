namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcControllerTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcControllerTypeEnum
    {
        FLOATING = 0,
        PROPORTIONAL = 1,
        PROPORTIONALINTEGRAL = 2,
        PROPORTIONALINTEGRALDERIVATIVE = 3,
        TIMEDTWOPOSITION = 4,
        TWOPOSITION = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }
}
