/*
 * Represents a surface structural member with an optional member-type enumeration and a thickness
 * measure, each kept in its own field and returned as set.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcStructuralSurfaceMember4X3 : IfcStructuralMember4X3
{
    /// <summary>
    /// Null marks an unset type, and assigning null later clears a type that was set before.
    /// </summary>
    private global::System.Nullable<IfcStructuralSurfaceMemberTypeEnum4X3> predefinedType;
        [EntityAttribute]
    public global::System.Nullable<IfcStructuralSurfaceMemberTypeEnum4X3> PredefinedType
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

    private IfcPositiveLengthMeasure4X3 thickness;
        [EntityAttribute]
    public IfcPositiveLengthMeasure4X3 Thickness
    {
        get
        {
            return thickness;
        }

        set
        {
            thickness = value;
        }
    }
}
