namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCoveringTypeEnum
    {
        CEILING,
        CLADDING,
        COPING,
        FLOORING,
        INSULATION,
        MEMBRANE,
        MOLDING,
        ROOFING,
        SKIRTINGBOARD,
        SLEEVING,
        TOPPING,
        WRAPPING,
        USERDEFINED,
        NOTDEFINED
    }
}
