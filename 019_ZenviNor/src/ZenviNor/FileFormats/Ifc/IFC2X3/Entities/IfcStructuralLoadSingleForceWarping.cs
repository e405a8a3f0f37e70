using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: This load type defines a concentrated load due to warping caused by eccentricity of loads and warping restraint. The load is acting at a cross section location given by the coordinates of the load definition member.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadSingleForceWarping : IfcStructuralLoadSingleForce
	{
		private IfcWarpingMomentMeasure warpingMoment;
		
		///<summary>
		/// Warping moment to be applied to the cross section.
		///</summary>
		[zkb]
		public IfcWarpingMomentMeasure WarpingMoment
		{
			get
			{
				IfcWarpingMomentMeasure result = this.warpingMoment;
				return result;
			}
			set
			{
				warpingMoment = value;
			}
		}
		
	}
}
