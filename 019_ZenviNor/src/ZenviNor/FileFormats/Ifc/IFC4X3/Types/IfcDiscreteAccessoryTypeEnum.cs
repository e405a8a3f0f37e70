namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDiscreteAccessoryTypeEnum
    {
        ANCHORPLATE,
        BIRDPROTECTION,
        BRACKET,
        CABLEARRANGER,
        ELASTIC_CUSHION,
        EXPANSION_JOINT_DEVICE,
        FILLER,
        FLASHING,
        INSULATOR,
        LOCK,
        PANEL_STRENGTHENING,
        POINTMACHINEMOUNTINGDEVICE,
        POINT_MACHINE_LOCKING_DEVICE,
        RAILBRACE,
        RAILPAD,
        RAIL_LUBRICATION,
        RAIL_MECHANICAL_EQUIPMENT,
        SHOE,
        SLIDINGCHAIR,
        SOUNDABSORPTION,
        TENSIONINGEQUIPMENT,
        USERDEFINED,
        NOTDEFINED
    }
}
