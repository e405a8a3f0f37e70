namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcCableCarrierFittingTypeEnum2X3
    {
        BEND = 0,
        CROSS = 1,
        REDUCER = 2,
        TEE = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
