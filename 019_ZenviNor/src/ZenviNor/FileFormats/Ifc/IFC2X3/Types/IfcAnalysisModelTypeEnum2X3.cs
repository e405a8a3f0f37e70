namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcAnalysisModelTypeEnum2X3
    {
        IN_PLANE_LOADING_2D = 0,
        OUT_PLANE_LOADING_2D = 1,
        LOADING_3D = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
