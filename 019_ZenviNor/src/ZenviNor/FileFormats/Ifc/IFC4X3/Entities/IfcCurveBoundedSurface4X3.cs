using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// Entity defining a bounded surface by a boundary curve. There may be several boundaries defined. The surface outside the boundary is trimmed off.
    /// 
    /// If the IfcBoundaryCurve is not present, the complete surface is bounded.
    /// 
    /// HISTORY: New entity in IFC2x3.
    ///
    /// Inherited Types: 
    /// 			IfcBoundedSurface.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcCurveBoundedSurface4X3 : IfcBoundedSurface4X3
	{
		private IfcSurface4X3 _mBasisSurface;
		[EntityAttribute]
		public IfcSurface4X3 BasisSurface { get { return _mBasisSurface; } set { _mBasisSurface = value; } }
		private IfcCollection<IfcBoundaryCurve4X3> _mBoundaries;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcBoundaryCurve4X3))]
		public IfcCollection<IfcBoundaryCurve4X3> Boundaries { get { return _mBoundaries; } set { _mBoundaries = value; } }
		private IfcBoolean4X3 _mImplicitOuter;
		[EntityAttribute]
		public IfcBoolean4X3 ImplicitOuter { get { return _mImplicitOuter; } set { _mImplicitOuter = value; } }
	}
}
