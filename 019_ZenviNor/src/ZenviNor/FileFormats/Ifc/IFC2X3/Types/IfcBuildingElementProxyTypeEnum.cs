namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcBuildingElementProxyTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBuildingElementProxyTypeEnum
    {
        USERDEFINED = 0,
        NOTDEFINED = 1,
    }
}
