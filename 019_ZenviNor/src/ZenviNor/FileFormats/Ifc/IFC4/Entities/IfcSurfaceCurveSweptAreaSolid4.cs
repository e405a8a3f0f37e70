using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceCurveSweptAreaSolid.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceCurveSweptAreaSolid4 : IfcSweptAreaSolid4
	{
		private IfcCurve4 m_directrix;
		private Types.IfcParameterValue4 m_startParam;
		private Types.IfcParameterValue4 m_endParam;
		private IfcSurface4 m_referenceSurface;

		[EntityAttribute]
		public IfcCurve4 Directrix
		{
			get { return m_directrix; }
			set { m_directrix = value; }
		}

		[EntityAttribute]
		public Types.IfcParameterValue4 StartParam
		{
			get { return m_startParam; }
			set { m_startParam = value; }
		}

		[EntityAttribute]
		public Types.IfcParameterValue4 EndParam
		{
			get { return m_endParam; }
			set { m_endParam = value; }
		}

		[EntityAttribute]
		public IfcSurface4 ReferenceSurface
		{
			get { return m_referenceSurface; }
			set { m_referenceSurface = value; }
		}
	}
}
