using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceCurve.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceCurve4 : IfcCurve4
	{
	    private IfcCurve4 m_curve3D;
	    private IfcCollection<IfcPcurve4> m_associatedGeometry;
	    private Types.IfcPreferredSurfaceCurveRepresentation4? m_masterRepresentation;
	    [EntityAttribute]
	    public IfcCurve4 Curve3D
	    {
		    get { return m_curve3D; }
		    set { m_curve3D = value;  }
	    }

	    [EntityAttribute]
	    [TypeReference(TargetType = typeof(IfcPcurve4))]
	    public IfcCollection<IfcPcurve4> AssociatedGeometry
	    {
		    get { return m_associatedGeometry; }
		    set { m_associatedGeometry = value;  }
	    }

	    [EntityAttribute]
	    public Types.IfcPreferredSurfaceCurveRepresentation4? MasterRepresentation
	    {
		    get { return m_masterRepresentation; }
		    set { m_masterRepresentation = value;  }
	    }
	}
}
