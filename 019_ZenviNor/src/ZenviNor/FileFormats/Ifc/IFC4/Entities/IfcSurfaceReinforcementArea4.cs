using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceReinforcementArea.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceReinforcementArea4 : IfcStructuralLoadOrResult4
	{
	    private IfcCollection<Types.IfcLengthMeasure4> m_surfaceReinforcement1;
	    private IfcCollection<Types.IfcLengthMeasure4> m_surfaceReinforcement2;
	    private Types.IfcRatioMeasure4 m_shearReinforcement;

	    [EntityAttribute]
	    [TypeReference(TargetType = typeof(Types.IfcLengthMeasure4))]
	    public IfcCollection<Types.IfcLengthMeasure4> SurfaceReinforcement1
	    {
		    get { return m_surfaceReinforcement1; }
		    set { m_surfaceReinforcement1 = value;  }
	    }

	    [EntityAttribute]
	    [TypeReference(TargetType = typeof(Types.IfcLengthMeasure4))]
	    public IfcCollection<Types.IfcLengthMeasure4> SurfaceReinforcement2
	    {
		    get { return m_surfaceReinforcement2; }
		    set { m_surfaceReinforcement2 = value;  }
	    }

	    [EntityAttribute]
	    public Types.IfcRatioMeasure4 ShearReinforcement
	    {
		    get { return m_shearReinforcement; }
		    set { m_shearReinforcement = value;  }
	    }
	}
}
