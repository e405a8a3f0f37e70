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
	public class IfcTransportElement2X3: IfcElement2X3
	{
		private IfcTransportElementTypeEnum2X3? operationType;
		private IfcMassMeasure2X3 capacityByWeight;
		private IfcCountMeasure2X3 capacityByNumber;

		[EntityAttribute()]
		public IfcTransportElementTypeEnum2X3? OperationType
		{
			get
			{
				return operationType;
			}
			set
			{
            	operationType = value;
			}
		}

		[EntityAttribute()]
		public IfcMassMeasure2X3 CapacityByWeight
		{
			get
			{
				return capacityByWeight;
			}
			set
			{
            	capacityByWeight = value;
			}
		}

		[EntityAttribute()]
		public IfcCountMeasure2X3 CapacityByNumber
		{
			get
			{
				return capacityByNumber;
			}
			set
			{
            	capacityByNumber = value;
			}
		}
	}
}
