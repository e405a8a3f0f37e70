using System.Linq;
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A path is a list of oriented edges that are connected end to start.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from IAI: The path list contains a set of two or more oriented edges, which sequentially define a path. The edges may loop into closed loop. If the list contains two edges or more, the end vertex of edge n is identical to the start vertex of edge n + 1. The exception to it is if the edge is the last edge in the list, the end vertex of the last edge in the list is identical to the start vertex of the first edge in the list. Since IfcPath is subtype of IfcTopologicalRepresentationItem is not inherited from IfcRepresentationItem, and, hence, no instantiation as a IfcShapeRepresentation (although a shape definition aggregate) maybe is assigned. Also, the instances cannot be try to be a IfcRepresentationMap.
    /// </para>
    /// <para>
    /// HISTORY New entity in IFC Release 2.0
    /// </para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPath : IfcTopologicalRepresentationItem
    {
        private IfcCollection<IfcOrientedEdge> edgeList;

        /// <summary>
        /// <para>
        /// Definition from IAI: List of oriented edge items,describing the path.
        /// </para>
        /// <para>
        /// HISTORY Add 2.0 Oriented Edge added (extending from 1.5) 
        /// </para>
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcOrientedEdge))]
        public IfcCollection<IfcOrientedEdge> EdgeList
        {
            get { return this.edgeList; }
            set { this.edgeList = value; }
        }

    }

}
