namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcElectricDistributionBoardTypeEnum4X3
    {
        CONSUMERUNIT = 0,
        DISTRIBUTIONBOARD = 1,
        MOTORCONTROLCENTRE = 2,
        SWITCHBOARD = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }

}
