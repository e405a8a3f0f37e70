/*
 * Describes an edge that refers to a parent edge, held in one field and returned exactly as set.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSubedge4X3 : IfcEdge4X3
{
    private IfcEdge4X3 parentEdge;
        [EntityAttribute]
    public IfcEdge4X3 ParentEdge
    {
        get
        {
            return parentEdge;
        }

        set
        {
            parentEdge = value;
        }
    }
}
