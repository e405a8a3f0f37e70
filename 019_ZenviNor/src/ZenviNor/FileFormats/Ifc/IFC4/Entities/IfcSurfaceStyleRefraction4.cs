using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceStyleRefraction.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceStyleRefraction4 : IfcPresentationItem4
	{
	    private Types.IfcReal4 m_refractionIndex;
	    private Types.IfcReal4 m_dispersionFactor;

	    [EntityAttribute]
	    public Types.IfcReal4 RefractionIndex
	    {
		    get { return m_refractionIndex; }
		    set { m_refractionIndex = value;  }
	    }

	    [EntityAttribute]
	    public Types.IfcReal4 DispersionFactor
	    {
		    get { return m_dispersionFactor; }
		    set { m_dispersionFactor = value;  }
	    }
	}
}
