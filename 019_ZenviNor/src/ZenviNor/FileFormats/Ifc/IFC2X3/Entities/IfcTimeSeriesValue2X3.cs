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
	public class IfcTimeSeriesValue2X3: IfcEntityBase
	{
		private IfcCollection<IfcValue2X3> listValues;
		[EntityAttribute()]
		[TypeReference(TargetType = typeof(IfcValue2X3))]
		public IfcCollection<IfcValue2X3> ListValues
		{
			get
			{
				return listValues;
			}
			set
			{
            	listValues = value;
			}
		}

	}
}
