namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcAssemblyPlaceEnum2X3
    {
        SITE = 0,
        FACTORY = 1,
        NOTDEFINED = 2
    }
}
