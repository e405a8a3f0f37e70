/*
 * Gives a surface structural reaction one optional attribute, the kind of surface activity. It is
 * stored as a nullable enum where null means not given.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcStructuralSurfaceReaction4X3 : IfcStructuralReaction4X3
{
    private global::System.Nullable<IfcStructuralSurfaceActivityTypeEnum4X3> predefinedType;
        [EntityAttribute]
    public global::System.Nullable<IfcStructuralSurfaceActivityTypeEnum4X3> PredefinedType
    {
        get
        {
            return predefinedType;
        }

        set
        {
            predefinedType = value;
        }
    }
}
