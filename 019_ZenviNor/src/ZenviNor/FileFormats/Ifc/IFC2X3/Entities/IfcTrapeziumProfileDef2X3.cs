using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Architecture.Enum;
using ZenviNor.FileFormats.Ifc.ErrorStorage;
using ZenviNor.FileFormats.Ifc.GeometricConstraintResource;
using ZenviNor.FileFormats.Ifc.GeometricModelResource;
using ZenviNor.FileFormats.Ifc.GeometryResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Querying;
using ZenviNor.FileFormats.Ifc.Utils;
using ZenviNor.FileFormats.Ifc.GeometricModelResource.Enum;
using ZenviNor.FileFormats.Ifc.GeometryResource.Enum;
using ZenviNor.FileFormats.Ifc.StructuralElementsDomain;
using ZenviNor.FileFormats.Ifc.StructuralRelatedResource;
using ZenviNor.FileFormats.Ifc.ProfilePropertyResource;
using ZenviNor.FileFormats.Ifc.QuantityResource;
using ZenviNor.FileFormats.Ifc.GeometricConstraintResource.Enum;
using ZenviNor.FileFormats.Ifc.KernelExtension;
using ZenviNor.FileFormats.Ifc.MaterialResource;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTrapeziumProfileDef2X3: IfcParameterizedProfileDef2X3, IIfcNumericEntity, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure2X3 bottomXDim;
		private IfcPositiveLengthMeasure2X3 topXDim;
		private IfcPositiveLengthMeasure2X3 yDim;
		private IfcLengthMeasure2X3 topXOffset;

		[EntityAttribute()]
		public IfcPositiveLengthMeasure2X3 BottomXDim
		{
			get
			{
				return bottomXDim;
			}
			set
			{
            	bottomXDim = value;
			}
		}

		[EntityAttribute()]
		public IfcPositiveLengthMeasure2X3 TopXDim
		{
			get
			{
				return topXDim;
			}
			set
			{
            	topXDim = value;
			}
		}

		[EntityAttribute()]
		public IfcPositiveLengthMeasure2X3 YDim
		{
			get
			{
				return yDim;
			}
			set
			{
            	yDim = value;
			}
		}

		[EntityAttribute()]
		public IfcLengthMeasure2X3 TopXOffset
		{
			get
			{
				return topXOffset;
			}
			set
			{
            	topXOffset = value;
			}
		}

		double IIfcNumericEntity.GetX()
		{
			return (BottomXDim.Value.Value);
		}

		double IIfcNumericEntity.GetY()
		{
			return (YDim.Value.Value);
		}

		double IIfcNumericEntity.GetZ()
		{
			return (TopXOffset.Value);
		}

		double IIfcNumericEntity.GetW()
		{
			return (TopXDim.Value.Value);
		}
	}
}
