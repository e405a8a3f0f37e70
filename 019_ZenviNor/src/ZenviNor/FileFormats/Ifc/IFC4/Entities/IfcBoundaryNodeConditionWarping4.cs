/*
 * Extends the IFC4 boundary node condition with a warping stiffness, so an instance carries the
 * six inherited per-axis stiffnesses plus this one. The property stores its value unchecked.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBoundaryNodeConditionWarping4 : IfcBoundaryNodeCondition4
	{
		private IfcWarpingStiffnessSelect4 warpingStiffness;

		[EntityAttribute]
		public IfcWarpingStiffnessSelect4 WarpingStiffness
		{
			get
			{
				return warpingStiffness;
			}
			set
			{
				warpingStiffness = value;
			}
		}
	}
}
