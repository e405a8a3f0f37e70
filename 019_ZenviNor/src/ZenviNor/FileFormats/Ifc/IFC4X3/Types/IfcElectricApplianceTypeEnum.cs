namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricApplianceTypeEnum
    {
        DISHWASHER,
        ELECTRICCOOKER,
        FREESTANDINGELECTRICHEATER,
        FREESTANDINGFAN,
        FREESTANDINGWATERCOOLER,
        FREESTANDINGWATERHEATER,
        FREEZER,
        FRIDGE_FREEZER,
        HANDDRYER,
        KITCHENMACHINE,
        MICROWAVE,
        PHOTOCOPIER,
        REFRIGERATOR,
        TUMBLEDRYER,
        VENDINGMACHINE,
        WASHINGMACHINE,
        USERDEFINED,
        NOTDEFINED
    }
}
