namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcAnalysisModelTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAnalysisModelTypeEnum
    {
        IN_PLANE_LOADING_2D = 0,
        OUT_PLANE_LOADING_2D = 1,
        LOADING_3D = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
}
