namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDistributionBoardTypeEnum4X3
    {
        CONSUMERUNIT = 0,
        DISPATCHINGBOARD = 1,
        DISTRIBUTIONBOARD = 2,
        DISTRIBUTIONFRAME = 3,
        MOTORCONTROLCENTRE = 4,
        SWITCHBOARD = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }

}
