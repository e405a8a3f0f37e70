namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcBuildingElementProxyTypeEnum2X3
    {
        USERDEFINED = 0,
        NOTDEFINED = 1
    }
}
