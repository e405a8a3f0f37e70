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
	public abstract class IfcSweptAreaSolid : IfcSolidModel, IIfcSweptAreaSolid
	{
		private IfcProfileDef sweptArea;
		private IfcAxis2Placement3D position;
		IIfcProfileDef IIfcSweptAreaSolid.GetSweptArea()
		{
			return this.SweptArea;
		}

		IIfcAxis2Placement3D IIfcSweptAreaSolid.GetPosition()
		{
			return this.Position;
		}

		[CustomAttribute]
		public IfcProfileDef SweptArea
		{
			get
			{
				return sweptArea;
			}
			set
			{
				sweptArea = value;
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
	} // IfcSweptAreaSolid
}
