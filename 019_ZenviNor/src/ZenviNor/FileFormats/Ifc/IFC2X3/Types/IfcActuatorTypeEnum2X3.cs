namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcActuatorTypeEnum2X3
    {
        ELECTRICACTUATOR = 0,
        HANDOPERATEDACTUATOR = 1,
        HYDRAULICACTUATOR = 2,
        PNEUMATICACTUATOR = 3,
        THERMOSTATICACTUATOR = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
