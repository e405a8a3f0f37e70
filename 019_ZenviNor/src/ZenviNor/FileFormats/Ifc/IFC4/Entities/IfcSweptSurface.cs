using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Abstract;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.EntityBase;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Types.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Utils;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSweptSurface : IfcSurface
	{
		private IfcProfileDef sweptCurve;

		private IfcAxis2Placement3D position;

		[IfcProperty]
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

		[IfcProperty]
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
	}
}
