namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcBridgePartTypeEnum4X3
{
    ABUTMENT,
    DECK,
    DECK_SEGMENT,
    FOUNDATION,
    PIER,
    PIER_SEGMENT,
    PYLON,
    SUBSTRUCTURE,
    SUPERSTRUCTURE,
    SURFACESTRUCTURE,
    USERDEFINED,
    NOTDEFINED
}
