namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> An indexed polygonal patch is an individual polygon with holes described by an index to the list of points of the surface description. Each polygon described can contain multiple voids.</para>
    /// </summary>
    /// <dictionary> <para> An indexed polygonal patch is an individual polygon with holes described by an index to the list of points of the surface description. Each polygon described can contain multiple voids.</para> <para><h3>Formal Propositions:</h3> <ol> <li><strong>WR01:</strong><p></p>The number of indices shall be at least three.</li> <li><strong>WR02:</strong><p></p>The curve indices shall be greater than zero.</li> </ol> </para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometricmodelresource/lexical/ifcindexedpolygonalface.htm">IFC4</a> </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometricmodelresource/lexical/ifcindexedpolygonalface.htm#CoordIndex"> <strong>IfcIndexedPolygonalFace::CoordIndex</strong> </a> - IfcPositiveInteger - list [3:?] </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIndexedPolygonalFace4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTessellatedItem4, IEntityIdProvider
    {
        /// <summary>
        /// <para> Indices to point list, in order such that the normal follows the right hand rule.</para>
        /// </summary>
        /// <value>
        /// <para> Indices to point list, in order such that the normal follows the right hand rule.</para>
        /// </value>
        [EntityAttribute, TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> CoordIndex { get; set; }

        IfcCollection<long> IEntityIdProvider.GetIds()
        {
            return CoordIndex.Select<long>(x => x.Value.Value);
        }

        private bool BelongsToFaceSet(ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPolygonalFaceSet4 x)
        {
            return x.Faces != null && x.Faces.Contains(this);
        }
    }
}
