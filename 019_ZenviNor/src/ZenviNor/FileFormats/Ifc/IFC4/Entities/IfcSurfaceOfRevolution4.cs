using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceOfRevolution.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceOfRevolution4 : IfcSweptSurface4
	{
	    private IfcAxis1Placement4 m_axisPosition;
	    [EntityAttribute]
	    public IfcAxis1Placement4 AxisPosition
	    {
		    get { return m_axisPosition; }
		    set { m_axisPosition = value;  }
	    }
	}
}
