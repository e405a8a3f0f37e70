namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElementAssemblyTypeEnum
    {
        ABUTMENT,
        ACCESSORY_ASSEMBLY,
        ARCH,
        BEAM_GRID,
        BRACED_FRAME,
        CROSS_BRACING,
        DECK,
        DILATATIONPANEL,
        ENTRANCEWORKS,
        GIRDER,
        GRID,
        MAST,
        PIER,
        PYLON,
        RAIL_MECHANICAL_EQUIPMENT_ASSEMBLY,
        REINFORCEMENT_UNIT,
        RIGID_FRAME,
        SHELTER,
        SIGNALASSEMBLY,
        SLAB_FIELD,
        SUMPBUSTER,
        SUPPORTINGASSEMBLY,
        SUSPENSIONASSEMBLY,
        TRACKPANEL,
        TRACTION_SWITCHING_ASSEMBLY,
        TRAFFIC_CALMING_DEVICE,
        TRUSS,
        TURNOUTPANEL,
        USERDEFINED,
        NOTDEFINED
    }
}
