namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElementAssemblyTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElementAssemblyTypeEnum
    {
        ACCESSORY_ASSEMBLY = 0,
        ARCH = 1,
        BEAM_GRID = 2,
        BRACED_FRAME = 3,
        GIRDER = 4,
        REINFORCEMENT_UNIT = 5,
        RIGID_FRAME = 6,
        SLAB_FIELD = 7,
        TRUSS = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10,
    }
}
