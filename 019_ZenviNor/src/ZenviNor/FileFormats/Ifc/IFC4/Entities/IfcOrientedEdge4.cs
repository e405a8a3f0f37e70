using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOrientedEdge4 : IfcEdge4
{
    private IfcEdge4 edgeElement;

    private IfcBoolean4 orientation;

    [EntityAttribute]
    public IfcEdge4 EdgeElement
    {
        get
        {
            return edgeElement;
        }
        set
        {
            edgeElement = value;
        }
    }

    [EntityAttribute]
    public IfcBoolean4 Orientation
    {
        get
        {
            return orientation;
        }
        set
        {
            orientation = value;
        }
    }
}
