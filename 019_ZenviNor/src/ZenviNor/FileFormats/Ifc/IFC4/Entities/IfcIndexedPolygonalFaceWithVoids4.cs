namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>An indexed polygonal patch is an individual polygon with holes described by an index to the list of points of the surface description. Each polygon described can contain multiple voids. </para>
    /// </summary>
    /// <dictionary>An indexed polygonal patch is an individual polygon with holes described by an index to the list of points of the surface description. Each polygon described can contain multiple voids.</dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIndexedPolygonalFaceWithVoids4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcIndexedPolygonalFace4
    {
        /// <summary>
        /// <para> List of curve indices identifying the outer bounding polyunits of the polygon with holes: </para>
        /// <para>Each polygon unit is defined by a list of points in connectivity order and forms the outer bounds of the polygon when N=1.</para>
        /// <para>When N is greater than one, then subsequent polygons are describing holes or voids within the polygon.</para>
        /// <para>NOTE: The normal of the first polygon and the sequence of the polygons determins the front side of the composite polygon. The front side is in concordance with the right hand rule.</para>
        /// </summary>
        /// <value>
        /// <para> List of curve indices identifying the outer bounding polyunits of the polygon with holes: </para>
        /// <para>Each polygon unit is defined by a list of points in connectivity order and forms the outer bounds of the polygon when N=1.</para>
        /// <para>When N is greater than one, then subsequent polygons are describing holes or voids within the polygon.</para>
        /// <para>NOTE: The normal of the first polygon and the sequence of the polygons determins the front side of the composite polygon. The front side is in concordance with the right hand rule.</para>
        /// </value>
        [EntityAttribute, TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> InnerCoordIndices { get; set; }
    }
}
