namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcBeamTypeEnum4X3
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
    NOTDEFINED
}
