using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceOfLinearExtrusion.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceOfLinearExtrusion4 : IfcSweptSurface4
	{
	    private IfcDirection4 m_extrudedDirection;
	    private Types.IfcLengthMeasure4 m_depth;
	    [EntityAttribute]
	    public IfcDirection4 ExtrudedDirection
	    {
		    get { return m_extrudedDirection; }
		    set { m_extrudedDirection = value;  }
	    }

	    [EntityAttribute]
	    public Types.IfcLengthMeasure4 Depth
	    {
		    get { return m_depth; }
		    set { m_depth = value;  }
	    }
	}
}
