namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBSplineSurfaceForm
    {
        CONICAL_SURF,
        CYLINDRICAL_SURF,
        GENERALISED_CONE,
        PLANE_SURF,
        QUADRIC_SURF,
        RULED_SURF,
        SPHERICAL_SURF,
        SURF_OF_LINEAR_EXTRUSION,
        SURF_OF_REVOLUTION,
        TOROIDAL_SURF,
        UNSPECIFIED,
    }
}
