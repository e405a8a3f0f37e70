namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcElectricApplianceTypeEnum4X3
    {
        DISHWASHER = 0,
        ELECTRICCOOKER = 1,
        FREESTANDINGELECTRICHEATER = 2,
        FREESTANDINGFAN = 3,
        FREESTANDINGWATERCOOLER = 4,
        FREESTANDINGWATERHEATER = 5,
        FREEZER = 6,
        FRIDGE_FREEZER = 7,
        HANDDRYER = 8,
        KITCHENMACHINE = 9,
        MICROWAVE = 10,
        PHOTOCOPIER = 11,
        REFRIGERATOR = 12,
        TUMBLEDRYER = 13,
        VENDINGMACHINE = 14,
        WASHINGMACHINE = 15,
        USERDEFINED = 16,
        NOTDEFINED = 17,
    }

}
