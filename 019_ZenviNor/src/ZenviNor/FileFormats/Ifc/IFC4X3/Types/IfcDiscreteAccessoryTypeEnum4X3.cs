namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDiscreteAccessoryTypeEnum4X3
    {
        ANCHORPLATE = 0,
        BIRDPROTECTION = 1,
        BRACKET = 2,
        CABLEARRANGER = 3,
        ELASTIC_CUSHION = 4,
        EXPANSION_JOINT_DEVICE = 5,
        FILLER = 6,
        FLASHING = 7,
        INSULATOR = 8,
        LOCK = 9,
        PANEL_STRENGTHENING = 10,
        POINTMACHINEMOUNTINGDEVICE = 11,
        POINT_MACHINE_LOCKING_DEVICE = 12,
        RAILBRACE = 13,
        RAILPAD = 14,
        RAIL_LUBRICATION = 15,
        RAIL_MECHANICAL_EQUIPMENT = 16,
        SHOE = 17,
        SLIDINGCHAIR = 18,
        SOUNDABSORPTION = 19,
        TENSIONINGEQUIPMENT = 20,
        USERDEFINED = 21,
        NOTDEFINED = 22,
    }

}
