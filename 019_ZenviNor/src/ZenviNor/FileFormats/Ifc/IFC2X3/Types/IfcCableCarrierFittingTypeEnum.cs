namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCableCarrierFittingTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCableCarrierFittingTypeEnum
    {
        BEND = 0,
        CROSS = 1,
        REDUCER = 2,
        TEE = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
}
