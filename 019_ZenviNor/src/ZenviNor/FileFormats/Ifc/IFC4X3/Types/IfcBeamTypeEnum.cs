namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBeamTypeEnum
    {
        BEAM,
        CORNICE,
        DIAPHRAGM,
        EDGEBEAM,
        GIRDER_SEGMENT,
        HATSTONE,
        HOLLOWCORE,
        JOIST,
        LINTEL,
        PIERCAP,
        SPANDREL,
        T_BEAM,
        USERDEFINED,
        NOTDEFINED,
    }
}
