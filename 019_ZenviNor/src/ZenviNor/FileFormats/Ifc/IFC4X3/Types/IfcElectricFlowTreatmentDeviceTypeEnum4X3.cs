namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcElectricFlowTreatmentDeviceTypeEnum4X3
    {
        ELECTRONICFILTER = 0,
        USERDEFINED = 1,
        NOTDEFINED = 2,
    }

}
