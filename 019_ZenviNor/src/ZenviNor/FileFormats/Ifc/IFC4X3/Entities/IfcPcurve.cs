using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The parameter curve (P-curve) is a curve in 3d geometric space which is defined in the parameter space of a 
	/// surface. 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPcurve : IfcCurve													
	{
		private IfcSurface basisSurface;
		private IfcCurve referenceCurve;
		/// <summary>
		/// Get or set BasisSurface attribute of IfcPcurve entity
		/// <para> The surface on which the curve is defined.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcSurface BasisSurface
		{
			get { return this.basisSurface; }
			set { this.basisSurface = value; }
		}
		/// <summary>
		/// Get or set ReferenceCurve attribute of IfcPcurve entity
		/// <para> The curve defined in the parameter space of the surface.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcCurve ReferenceCurve
		{
			get { return this.referenceCurve; }
			set { this.referenceCurve = value; }
		}
	}
}
