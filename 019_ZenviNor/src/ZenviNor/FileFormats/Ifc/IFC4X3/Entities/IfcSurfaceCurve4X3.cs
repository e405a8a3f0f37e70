/*
 * Holds a surface curve made of three parts: a 3D curve, a collection of IfcPcurve4X3 geometry
 * items and an optional preferred representation, each kept in its own field.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSurfaceCurve4X3 : IfcCurve4X3
{
    private IfcCurve4X3 curve3D;
        [EntityAttribute]
    public IfcCurve4X3 Curve3D
    {
        get
        {
            return curve3D;
        }

        set
        {
            curve3D = value;
        }
    }

    /// <summary>
    /// The property is typed as IfcCollection, and its TypeReference attribute names IfcPcurve4X3
    /// as the element type again, alongside the generic argument.
    /// </summary>
    private IfcCollection<IfcPcurve4X3> associatedGeometry;
        [EntityAttribute][TypeReference(TargetType = typeof(IfcPcurve4X3))]
    public IfcCollection<IfcPcurve4X3> AssociatedGeometry
    {
        get
        {
            return associatedGeometry;
        }

        set
        {
            associatedGeometry = value;
        }
    }

    /// <summary>
    /// Null means no preferred representation was stated. A set value is one
    /// IfcPreferredSurfaceCurveRepresentation4X3 member.
    /// </summary>
    private global::System.Nullable<IfcPreferredSurfaceCurveRepresentation4X3> masterRepresentation;
        [EntityAttribute]
    public global::System.Nullable<IfcPreferredSurfaceCurveRepresentation4X3> MasterRepresentation
    {
        get
        {
            return masterRepresentation;
        }

        set
        {
            masterRepresentation = value;
        }
    }
}
