namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElectricApplianceTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricApplianceTypeEnum
    {
        COMPUTER = 0,
        DIRECTWATERHEATER = 1,
        DISHWASHER = 2,
        ELECTRICCOOKER = 3,
        ELECTRICHEATER = 4,
        FACSIMILE = 5,
        FREESTANDINGFAN = 6,
        FREEZER = 7,
        FRIDGE_FREEZER = 8,
        HANDDRYER = 9,
        INDIRECTWATERHEATER = 10,
        MICROWAVE = 11,
        PHOTOCOPIER = 12,
        PRINTER = 13,
        REFRIGERATOR = 14,
        RADIANTHEATER = 15,
        SCANNER = 16,
        TELEPHONE = 17,
        TUMBLEDRYER = 18,
        TV = 19,
        VENDINGMACHINE = 20,
        WASHINGMACHINE = 21,
        WATERHEATER = 22,
        WATERCOOLER = 23,
        USERDEFINED = 24,
        NOTDEFINED = 25,
    }
}
