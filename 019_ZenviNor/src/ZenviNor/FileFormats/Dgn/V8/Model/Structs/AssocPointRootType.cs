/*
 * Numbered kinds of association root, with UnknownAssociation as the zero default.
 */
namespace ZenviNor.FileFormats.Dgn.V8.Model.Structs
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum AssocPointRootType
    {
        UnknownAssociation = 0,
        LinearAssociation = 1,
        IntersectAssociation = 2,
        ArcAssociation = 3,
        MultilineAssociation = 4,
        BSplineCurveAssociation = 5,
        ProjectionAssociation = 6,
        OriginAssociation = 7,
        Intersect2Association = 8,
        /// <summary>
        /// Codes jump from 8 to 10 and from 11 to 13, so casting 9 or 12 gives an unnamed value.
        /// </summary>
        MeshVertexAssociation = 10,
        MeshEdgeAssociation = 11,
        BSplineSurfaceAssociation = 13
    }
}
