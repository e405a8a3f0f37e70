using System.Linq;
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
	public class IfcTrimmedCurve2X3: IfcBoundedCurve2X3, IIfcRecord, ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		private IfcCurve2X3 basisCurve;
		private IfcCollection<IfcTrimmingSelect2X3> trim1;
		private IfcCollection<IfcTrimmingSelect2X3> trim2;
		private bool senseAgreement;
		private IfcTrimmingPreference2X3? masterRepresentation;

		[EntityAttribute()]
		public IfcCurve2X3 BasisCurve
		{
			get
			{
				return basisCurve;
			}
			set
			{
            	basisCurve = value;
			}
		}

		[EntityAttribute()]
		[TypeReference(TargetType = typeof(IfcTrimmingSelect2X3))]
		public IfcCollection<IfcTrimmingSelect2X3> Trim1
		{
			get
			{
				return trim1;
			}
			set
			{
            	trim1 = value;
			}
		}

		[EntityAttribute()]
		[TypeReference(TargetType = typeof(IfcTrimmingSelect2X3))]
		public IfcCollection<IfcTrimmingSelect2X3> Trim2
		{
			get
			{
				return trim2;
			}
			set
			{
            	trim2 = value;
			}
		}

		[EntityAttribute()]
		public bool SenseAgreement
		{
			get
			{
				return senseAgreement;
			}
			set
			{
            	senseAgreement = value;
			}
		}

		[EntityAttribute()]
		public IfcTrimmingPreference2X3? MasterRepresentation
		{
			get
			{
				return masterRepresentation;
			}
			set
			{
            	masterRepresentation = value;
			}
		}

		ICurve IIfcRecord.GetOwner()
		{
			return (BasisCurve);
		}

		IfcCollection<IIfcSelect> IIfcRecord.GetInverseRefs()
		{
			return (Trim1.Select<IIfcSelect>((x) => x));
		}

		IfcCollection<IIfcSelect> IIfcRecord.GetSecondaryRefs()
		{
			return (Trim2.Select<IIfcSelect>((x) => x));
		}

		bool IIfcRecord.IsResolved()
		{
			return (SenseAgreement);
		}
	}
}
