using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using ZenviNor.FileFormats.IFC.IFC2X3;
	using ZenviNor;
	using ZenviNor.FileFormats.Ifc;
	using ZenviNor.FileFormats.Ifc.IFC2X3;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;

	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSweptSurface : IfcSurface
	{
		private IfcProfileDef sweptCurve;
		private IfcAxis2Placement3D position;
		[CustomAttribute]
		public IfcProfileDef SweptCurve
		{
			get
			{
				return sweptCurve;
			}
			set
			{
				sweptCurve = value;
			}
		}
		[CustomAttribute]
		public IfcAxis2Placement3D Position
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
			}
		}
	} // IfcSweptSurface
}
