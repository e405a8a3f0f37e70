using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The <code>IfcReinforcingElement</code> defines all reinforcing elements that are used within a structural concrete element to improve the load bearing on tension or shear forces.
	/// 
	/// The geometry of an <code>IfcReinforcingElement</code> may be represented by an <code>IfcShapeRepresentation</code> with:
	/// - the context identifier <code>Body</code> and the representation type <code>SweptSolid</code>,
	/// - the context identifier <code>Reference</code> and the representation type <code>Curve2D</code>,
	/// - or the context identifier <code>Reference</code>, the subcontext <code>Axis</code> and the representation type <code>Curve3D</code>.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcReinforcingElement : IfcElementComponent
	{
		private IfcLabel steelGrade;
		/// <summary>
		/// The steel grade of the reinforcing element as defined by the structural steel standard used.
		/// </summary>
		[IfcProperty]
		public IfcLabel SteelGrade { get => steelGrade; set => steelGrade = value; }
	}
}
