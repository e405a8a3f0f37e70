using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElementAssemblyTypeEnum
    {
        ACCESSORY_ASSEMBLY ,
        ARCH ,
        BEAM_GRID ,
        BRACED_FRAME ,
        GIRDER ,
        REINFORCEMENT_UNIT ,
        RIGID_FRAME ,
        SLAB_FIELD ,
        TRUSS ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcElementAssemblyTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
