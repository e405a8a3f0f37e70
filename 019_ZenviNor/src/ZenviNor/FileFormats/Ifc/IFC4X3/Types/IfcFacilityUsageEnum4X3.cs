namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFacilityUsageEnum4X3
    {
        LATERAL = 0,
        LONGITUDINAL = 1,
        REGION = 2,
        VERTICAL = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }

}
