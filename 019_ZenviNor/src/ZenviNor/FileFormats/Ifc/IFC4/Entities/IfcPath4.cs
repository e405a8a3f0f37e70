using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPath4 : IfcTopologicalRepresentationItem4
{
    private IfcCollection<IfcOrientedEdge4> edgeList;

    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcOrientedEdge4))]
    public IfcCollection<IfcOrientedEdge4> EdgeList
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
