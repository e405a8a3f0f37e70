using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.Serialize;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Direct subtypes of <see cref="IfcLoop"/>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEdgeLoop : IfcLoop
    {
        private IfcCollection<IfcOrientedEdge> edgeList;
        [Key]
        [CollectionElementType(ElementType = typeof(IfcOrientedEdge))]
        public IfcCollection<IfcOrientedEdge> EdgeList
        {
            get
            {
                return edgeList;
            }
            set
            {
                edgeList = value;
            }
        }
	}
}
