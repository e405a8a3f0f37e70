using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSubedge.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSubedge4 : IfcEdge4
	{
	    private IfcEdge4 m_parentEdge;

	    [EntityAttribute]
	    public IfcEdge4 ParentEdge
	    {
		    get { return m_parentEdge; }
		    set { m_parentEdge = value;  }
	    }
	}
}
