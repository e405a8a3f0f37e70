namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcAddressTypeEnum2X3
    {
        OFFICE = 0,
        SITE = 1,
        HOME = 2,
        DISTRIBUTIONPOINT = 3,
        USERDEFINED = 4
    }
}
