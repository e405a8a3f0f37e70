namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A piecewise composition of line or arc segments that are defined by an index into the point list. It is simpler than IfcPolyline which defines the segments and points explicitly.</para>
    /// </summary>
    /// <dictionary> <para> A piecewise composition of line or arc segments that are defined by an index into the point list. It is simpler than IfcPolyline which defines the segments and points explicitly.</para> <para><h3>Formal Propositions:</h3> <ol> <li><strong>WR1-C1</strong><p></p>For circular arc segments, the point list must have 3 points.</li> </ol> </para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/ifcindexedpolycurve.htm">IFC4</a> </para> <para> SUBTYPE OF IfcBoundedCurve </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/ifcindexedpolycurve.htm#Points"> <strong>IfcIndexedPolyCurve::Points</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/IfcCartesianPointList.htm">IfcCartesianPointList</a> - SELF\IfcRepresentationItem.LayerAssignments[0:1], SELF\IfcRepresentationItem.StyledByItem[0:1] </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/ifcindexedpolycurve.htm#Segments"> <strong>IfcIndexedPolyCurve::Segments</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/IfcLineIndex.htm">IfcLineIndex</a> | <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/IfcArcIndex.htm">IfcArcIndex</a> - list [0:?] </li> </ul> <br/><ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/ifcindexedpolycurve.htm#SelfIntersect"> <strong>IfcIndexedPolyCurve::SelfIntersect</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcboolean.htm">IfcBoolean</a> - optional </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIndexedPolyCurve4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBoundedCurve4, IIfcCollectionHolder2, ICurveEntity, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// <para> The list of points for the two- or three-dimensional indexed curve.</para>
        /// </summary>
        /// <value>
        /// <para> The list of points for the two- or three-dimensional indexed curve.</para>
        /// </value>
        [EntityAttribute]
        public IfcCartesianPointList4 Points { get; set; }

        /// <summary>
        /// <para> The indexed shape components in the order as required for the curve, i.e. IfcLineIndex of at least 2, IfcArcIndex of exactly 3 indices. At least one segment is provided.</para>
        /// <para>NOTE: The default set of curves permitted by IndexedPolyCurve are line segments and circular arc segments.</para>
        /// </summary>
        /// <value>
        /// <para> The indexed shape components in the order as required for the curve, i.e. IfcLineIndex of at least 2, IfcArcIndex of exactly 3 indices. At least one segment is provided.</para>
        /// <para>NOTE: The default set of curves permitted by IndexedPolyCurve are line segments and circular arc segments.</para>
        /// </value>
        [EntityAttribute, TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSegmentIndexSelect4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSegmentIndexSelect4> Segments { get; set; }

        /// <summary>
        /// <para> TRUE if the shape segments self intersect.</para>
        /// </summary>
        /// <value>
        /// <para> TRUE if the shape segments self intersect.</para>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 SelfIntersect { get; set; }

        IfcCollection<IfcCollection<IScalarValue2>> IIfcCollectionHolder2.GetCollections()
        {
            var cartesianPoints2D = this.Points as IfcCartesianPointList2D4;

            if (cartesianPoints2D != null)
            {
                return cartesianPoints2D.CoordList.Select<IfcCollection<IScalarValue2>>(x => x.Select<IScalarValue2>(t => t));
            }

            return null;
        }
    }
}
