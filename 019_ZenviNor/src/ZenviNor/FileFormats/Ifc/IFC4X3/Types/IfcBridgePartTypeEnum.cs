namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBridgePartTypeEnum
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
        NOTDEFINED,
    }
}
