namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAnalysisModelTypeEnum
    {
        IN_PLANE_LOADING_2D,
        LOADING_3D,
        OUT_PLANE_LOADING_2D,
        USERDEFINED,
        NOTDEFINED,
    }
}
