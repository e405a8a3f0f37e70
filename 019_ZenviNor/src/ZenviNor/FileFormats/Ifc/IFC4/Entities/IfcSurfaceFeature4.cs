using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSurfaceFeature.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSurfaceFeature4 : IfcFeatureElement4
	{
		private Types.IfcSurfaceFeatureTypeEnum4? m_predefinedType;

		[EntityAttribute]
		public Types.IfcSurfaceFeatureTypeEnum4? PredefinedType
		{
			get { return m_predefinedType; }
			set { m_predefinedType = value; }
		}
	}
}
