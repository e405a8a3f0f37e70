namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFurnitureTypeEnum4X3
    {
        BED = 0,
        CHAIR = 1,
        DESK = 2,
        FILECABINET = 3,
        SHELF = 4,
        SOFA = 5,
        TABLE = 6,
        TECHNICALCABINET = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9,
    }

}
