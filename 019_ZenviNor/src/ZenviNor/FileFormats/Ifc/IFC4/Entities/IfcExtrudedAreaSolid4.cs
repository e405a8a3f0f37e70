using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcExtrudedAreaSolid4 : IfcSweptAreaSolid4, IDimension, IOwnedLink, IGeometricItem2, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
	{
		private IfcDirection4 extrudedDirection;

		private IfcPositiveLengthMeasure4 depth;

		IIfcDoubleList IDimension.GetOrigin()
		{
			return ExtrudedDirection;
		}

		double IDimension.GetMeasure()
		{
			return Depth.Value.Value;
		}

		[EntityAttribute]
		public IfcDirection4 ExtrudedDirection
		{
			get
			{
				return extrudedDirection;
			}
			set
			{
				extrudedDirection = value;
			}
		}

		[EntityAttribute]
		public IfcPositiveLengthMeasure4 Depth
		{
			get
			{
				return depth;
			}
			set
			{
				depth = value;
			}
		}
	}
}
