namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFanTypeEnum4X3
    {
        CENTRIFUGALAIRFOIL = 0,
        CENTRIFUGALBACKWARDINCLINEDCURVED = 1,
        CENTRIFUGALFORWARDCURVED = 2,
        CENTRIFUGALRADIAL = 3,
        PROPELLORAXIAL = 4,
        TUBEAXIAL = 5,
        VANEAXIAL = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }

}
