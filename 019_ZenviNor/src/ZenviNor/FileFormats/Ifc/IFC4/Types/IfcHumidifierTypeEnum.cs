using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcHumidifierTypeEnum
    {
        STEAMINJECTION ,
        ADIABATICAIRWASHER ,
        ADIABATICPAN ,
        ADIABATICWETTEDELEMENT ,
        ADIABATICATOMIZING ,
        ADIABATICULTRASONIC ,
        ADIABATICRIGIDMEDIA ,
        ADIABATICCOMPRESSEDAIRNOZZLE ,
        ASSISTEDELECTRIC ,
        ASSISTEDNATURALGAS ,
        ASSISTEDPROPANE ,
        ASSISTEDBUTANE ,
        ASSISTEDSTEAM ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcHumidifierTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
