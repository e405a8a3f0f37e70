namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcVoidingFeatureTypeEnum
    {
        CUTOUT,
        NOTCH,
        HOLE,
        MITER,
        CHAMFER,
        EDGE,
        USERDEFINED,
        NOTDEFINED,
    }
}
