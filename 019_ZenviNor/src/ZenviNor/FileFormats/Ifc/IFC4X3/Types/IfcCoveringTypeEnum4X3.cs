namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcCoveringTypeEnum4X3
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
