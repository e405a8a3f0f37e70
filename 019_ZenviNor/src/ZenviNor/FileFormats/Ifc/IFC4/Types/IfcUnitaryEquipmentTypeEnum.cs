namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcUnitaryEquipmentTypeEnum
    {
        AIRHANDLER,
        AIRCONDITIONINGUNIT,
        DEHUMIDIFIER,
        SPLITSYSTEM,
        ROOFTOPUNIT,
        USERDEFINED,
        NOTDEFINED,
    }
}
