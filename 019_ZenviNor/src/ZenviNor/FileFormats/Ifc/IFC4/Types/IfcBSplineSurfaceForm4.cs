/*
 * B-spline surface forms as constants 0 to 10 in listed order, PLANE_SURF at 0 and UNSPECIFIED at
 * 10, so a zeroed field reads as PLANE_SURF rather than UNSPECIFIED.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public enum IfcBSplineSurfaceForm4
{
    PLANE_SURF,
    CYLINDRICAL_SURF,
    CONICAL_SURF,
    SPHERICAL_SURF,
    TOROIDAL_SURF,
    SURF_OF_REVOLUTION,
    RULED_SURF,
    GENERALISED_CONE,
    QUADRIC_SURF,
    SURF_OF_LINEAR_EXTRUSION,
    UNSPECIFIED
}
