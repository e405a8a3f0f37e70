using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcEdgeLoop4 : IfcLoop4 
    {
        private IfcCollection<IfcOrientedEdge4> _edgeList;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcOrientedEdge4))]
        public IfcCollection<IfcOrientedEdge4> EdgeList { get => _edgeList; set => _edgeList = value; }
    }
}
