using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceStyleLighting.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceStyleLighting4 : IfcPresentationItem4
	{
	    private IfcColourRgb4 m_diffuseTransmissionColour;
	    private IfcColourRgb4 m_diffuseReflectionColour;
	    private IfcColourRgb4 m_transmissionColour;
	    private IfcColourRgb4 m_reflectanceColour;
	    [EntityAttribute]
	    public IfcColourRgb4 DiffuseTransmissionColour
	    {
		    get { return m_diffuseTransmissionColour; }
		    set { m_diffuseTransmissionColour = value;  }
	    }

	    [EntityAttribute]
	    public IfcColourRgb4 DiffuseReflectionColour
	    {
		    get { return m_diffuseReflectionColour; }
		    set { m_diffuseReflectionColour = value;  }
	    }

	    [EntityAttribute]
	    public IfcColourRgb4 TransmissionColour
	    {
		    get { return m_transmissionColour; }
		    set { m_transmissionColour = value;  }
	    }

	    [EntityAttribute]
	    public IfcColourRgb4 ReflectanceColour
	    {
		    get { return m_reflectanceColour; }
		    set { m_reflectanceColour = value;  }
	    }
	}
}
