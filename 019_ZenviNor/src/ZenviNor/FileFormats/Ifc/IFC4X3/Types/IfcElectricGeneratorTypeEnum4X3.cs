namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcElectricGeneratorTypeEnum4X3
    {
        CHP = 0,
        ENGINEGENERATOR = 1,
        STANDALONE = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }

}
