using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcEdgeLoop</strong> 
    /// <para>
    /// The loop consists of a list of edges. The loop is either the outer bound of a face, then the edges are oriented in a counterclockwise sense. Or it bounds a hole in the bounded face, then the orientation is in a clockwise sense. The first start point and the last end point shall be identical (loop is closed).
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcEdgeLoop
    /// 	 SUBTYPE OF (IfcLoop);
    /// 	EdgeList : LIST [1:?] OF UNIQUE IfcOrientedEdge;
    /// DERIVE
    /// 	 Ne : INTEGER := SIZEOF(EdgeList);
    /// WHERE
    /// 	 WR1 : (EdgeList[1].EdgeStart :=: EdgeList[Ne].EdgeEnd) OR (EdgeList[1].EdgeStart.VertexGeometry.EqualsCartesian(*,EdgeList[Ne].EdgeEnd.VertexGeometry));
    /// 	 WR2 : (EdgeList[1].Orientation :=: TRUE) AND (EdgeList[1].EdgeElement.EdgeEnd :=: EdgeList[2].EdgeStart)
    /// 		OR
    /// 		(EdgeList[1].Orientation :=: FALSE) AND (EdgeList[1].EdgeElement.EdgeStart :=: EdgeList[2].EdgeStart);
    /// 	 WR3 : (EdgeList[Ne].Orientation :=: TRUE) AND (EdgeList[Ne].EdgeElement.EdgeEnd :=: EdgeList[Ne - 1].EdgeStart)
    /// 		OR
    /// 		(EdgeList[Ne].Orientation :=: FALSE) AND (EdgeList[Ne].EdgeElement.EdgeStart :=: EdgeList[Ne - 1].EdgeStart);
    /// 	 WR4 : (EdgeList[Ne].EdgeEnd.VertexGeometry.dim = 3) AND (EdgeList[Ne].EdgeStart.VertexGeometry.dim = 3) OR
    /// 		(EdgeList[Ne].EdgeEnd.VertexGeometry.dim = 2) AND (EdgeList[Ne].EdgeStart.VertexGeometry.dim = 2);
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcedgeloop.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcEdgeLoop4X3 : IfcLoop4X3   {
        private IfcCollection<IfcOrientedEdge4X3> edgeList;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>EdgeList</strong> 
        /// <para>
        /// List of edges describing a loop. The order is significant, which is specifiend by the <strong>Orientation</strong> of the <strong>IfcOrientedEdge</strong>.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// EdgeList : LIST [1:?] OF UNIQUE IfcOrientedEdge;
        /// </code>
        /// </para>
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(IfcOrientedEdge4X3))]
        public IfcCollection<IfcOrientedEdge4X3> EdgeList {
            get {
                return this.edgeList;
            }
            
            set {
                this.edgeList = value;
            }
        }
    }
}
