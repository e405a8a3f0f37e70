namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcEnvironmentalImpactCategoryEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEnvironmentalImpactCategoryEnum
    {
        COMBINEDVALUE = 0,
        DISPOSAL = 1,
        EXTRACTION = 2,
        INSTALLATION = 3,
        MANUFACTURE = 4,
        TRANSPORTATION = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }
}
