namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcWallTypeEnum
    {
        MOVABLE,
        PARAPET,
        PARTITIONING,
        PLUMBINGWALL,
        SHEAR,
        SOLIDWALL,
        STANDARD,
        POLYGONAL,
        ELEMENTEDWALL,
        USERDEFINED,
        NOTDEFINED,
    }
}
