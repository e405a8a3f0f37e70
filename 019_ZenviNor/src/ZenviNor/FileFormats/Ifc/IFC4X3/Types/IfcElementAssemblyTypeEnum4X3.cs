namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcElementAssemblyTypeEnum4X3
    {
        ABUTMENT = 0,
        ACCESSORY_ASSEMBLY = 1,
        ARCH = 2,
        BEAM_GRID = 3,
        BRACED_FRAME = 4,
        CROSS_BRACING = 5,
        DECK = 6,
        DILATATIONPANEL = 7,
        ENTRANCEWORKS = 8,
        GIRDER = 9,
        GRID = 10,
        MAST = 11,
        PIER = 12,
        PYLON = 13,
        RAIL_MECHANICAL_EQUIPMENT_ASSEMBLY = 14,
        REINFORCEMENT_UNIT = 15,
        RIGID_FRAME = 16,
        SHELTER = 17,
        SIGNALASSEMBLY = 18,
        SLAB_FIELD = 19,
        SUMPBUSTER = 20,
        SUPPORTINGASSEMBLY = 21,
        SUSPENSIONASSEMBLY = 22,
        TRACKPANEL = 23,
        TRACTION_SWITCHING_ASSEMBLY = 24,
        TRAFFIC_CALMING_DEVICE = 25,
        TRUSS = 26,
        TURNOUTPANEL = 27,
        USERDEFINED = 28,
        NOTDEFINED = 29,
    }

}
