namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcFanTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFanTypeEnum
    {
        CENTRIFUGALFORWARDCURVED = 0,
        CENTRIFUGALRADIAL = 1,
        CENTRIFUGALBACKWARDINCLINEDCURVED = 2,
        CENTRIFUGALAIRFOIL = 3,
        TUBEAXIAL = 4,
        VANEAXIAL = 5,
        PROPELLORAXIAL = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }
}
