using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// A shell based surface model is a collection of surfaces, bounded by a collection of closed boundaries.
	/// </summary>
	/// <remarks>
	/// The surface model may be sewn from the shells by edge sharing using the open shell function for shared edges.
	/// 
	/// NOTE Shells in the shell based surface model many not be connected at shared edges.
	/// </remarks>

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem, IIfcSelectSource
	{
		IfcCollection<IfcShell> _SbsmBoundary;
		IfcCollection<IIfcSelect> IIfcSelectSource.GetSelectValues() => SbsmBoundary.Select<IIfcSelect>(a => a);
		
		///<summary>
		/// A set of shells, defining the boundary of the surface model.
		/// </summary>

		[PropertyPosition]
		[EntityType(Type = typeof(IfcShell))]
		public IfcCollection<IfcShell> SbsmBoundary {
			get => _SbsmBoundary;
			set => _SbsmBoundary = value;
		}
	}
}
