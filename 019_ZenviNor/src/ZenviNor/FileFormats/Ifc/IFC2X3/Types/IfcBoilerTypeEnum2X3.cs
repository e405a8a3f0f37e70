namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcBoilerTypeEnum2X3
    {
        WATER = 0,
        STEAM = 1,
        USERDEFINED = 2,
        NOTDEFINED = 3
    }
}
