namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCommunicationsApplianceTypeEnum
    {
        ANTENNA,
        AUTOMATON,
        COMPUTER,
        FAX,
        GATEWAY,
        INTELLIGENTPERIPHERAL,
        IPNETWORKEQUIPMENT,
        LINESIDEELECTRONICUNIT,
        MODEM,
        NETWORKAPPLIANCE,
        NETWORKBRIDGE,
        NETWORKHUB,
        OPTICALLINETERMINAL,
        OPTICALNETWORKUNIT,
        PRINTER,
        RADIOBLOCKCENTER,
        REPEATER,
        ROUTER,
        SCANNER,
        TELECOMMAND,
        TELEPHONYEXCHANGE,
        TRANSITIONCOMPONENT,
        TRANSPONDER,
        TRANSPORTEQUIPMENT,
        USERDEFINED,
        NOTDEFINED
    }
}
