using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceStyle.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceStyle4 : IfcPresentationStyle4
	{
	    private Types.IfcSurfaceSide4? m_side;
	    private IfcCollection<Types.IfcSurfaceStyleElementSelect4> m_styles;

	    [EntityAttribute]
	    public Types.IfcSurfaceSide4? Side
	    {
		    get { return m_side; }
		    set { m_side = value;  }
	    }

	    [EntityAttribute]
	    [TypeReference(TargetType = typeof(Types.IfcSurfaceStyleElementSelect4))]
	    public IfcCollection<Types.IfcSurfaceStyleElementSelect4> Styles
	    {
		    get { return m_styles; }
		    set { m_styles = value;  }
	    }
	}
}
