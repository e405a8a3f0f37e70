/*
 * Describes a surface structural action by two optional enumeration attributes: whether its
 * lengths are projected or true, and the kind of surface activity.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcStructuralSurfaceAction4X3 : IfcStructuralAction4X3
{
    /// <summary>
    /// Both fields are nullable enums. Null means the value is absent, which is distinct from every
    /// enum member, the first one included.
    /// </summary>
    private global::System.Nullable<IfcProjectedOrTrueLengthEnum4X3> projectedOrTrue;
        [EntityAttribute]
    public global::System.Nullable<IfcProjectedOrTrueLengthEnum4X3> ProjectedOrTrue
    {
        get
        {
            return projectedOrTrue;
        }

        set
        {
            projectedOrTrue = value;
        }
    }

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
