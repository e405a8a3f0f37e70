using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricApplianceTypeEnum
    {
        DISHWASHER ,
        ELECTRICCOOKER ,
        FREESTANDINGELECTRICHEATER ,
        FREESTANDINGFAN ,
        FREESTANDINGWATERHEATER ,
        FREESTANDINGWATERCOOLER ,
        FREEZER ,
        FRIDGE_FREEZER ,
        HANDDRYER ,
        KITCHENMACHINE ,
        MICROWAVE ,
        PHOTOCOPIER ,
        REFRIGERATOR ,
        TUMBLEDRYER ,
        VENDINGMACHINE ,
        WASHINGMACHINE ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcElectricApplianceTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
