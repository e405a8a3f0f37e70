using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// A surface that is the area enclosed by a curve lying in the plane BasisSurface.
    /// 
    /// HISTORY: New entity in IFC2x3.
    ///
    /// Inherited Types: 
    /// 			IfcBoundedSurface.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcCurveBoundedPlane4X3 : IfcBoundedSurface4X3
	{
		private IfcPlane4X3 _mBasisSurface;
		[EntityAttribute]
		public IfcPlane4X3 BasisSurface { get { return _mBasisSurface; } set { _mBasisSurface = value; } }
		private IfcCurve4X3 _mOuterBoundary;
		[EntityAttribute]
		public IfcCurve4X3 OuterBoundary { get { return _mOuterBoundary; } set { _mOuterBoundary = value; } }
		private IfcCollection<IfcCurve4X3> _mInnerBoundaries;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcCurve4X3))]
		public IfcCollection<IfcCurve4X3> InnerBoundaries { get { return _mInnerBoundaries; } set { _mInnerBoundaries = value; } }
	}
}
