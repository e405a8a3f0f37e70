namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcAssemblyPlaceEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAssemblyPlaceEnum
    {
        SITE = 0,
        FACTORY = 1,
        NOTDEFINED = 2,
    }
}
