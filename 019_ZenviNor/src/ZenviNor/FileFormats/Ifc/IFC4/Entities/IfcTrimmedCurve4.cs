using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcTrimmedCurve4 : IfcBoundedCurve4, IIfcRecord, ICurveEntity, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
	{
		ICurve IIfcRecord.GetOwner() { return this.BasisCurve; }
		IfcCollection<IIfcSelect> IIfcRecord.GetInverseRefs() { return this.Trim1.Select<IIfcSelect>(item => item); }
		IfcCollection<IIfcSelect> IIfcRecord.GetSecondaryRefs() { return this.Trim2.Select<IIfcSelect>(item => item); }
		bool IIfcRecord.IsResolved() { return this.SenseAgreement.Value; }
		#region Attributes

		private IfcCurve4 basisCurve;
		[EntityAttribute]
		public IfcCurve4 BasisCurve { get { return this.basisCurve; } set { this.basisCurve = value; } }
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTrimmingSelect4> trim1;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTrimmingSelect4))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTrimmingSelect4> Trim1 { get { return this.trim1; } set { this.trim1 = value; } }
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTrimmingSelect4> trim2;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTrimmingSelect4))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTrimmingSelect4> Trim2 { get { return this.trim2; } set { this.trim2 = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 senseAgreement;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4 SenseAgreement { get { return this.senseAgreement; } set { this.senseAgreement = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTrimmingPreference4? masterRepresentation;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTrimmingPreference4? MasterRepresentation { get { return this.masterRepresentation; } set { this.masterRepresentation = value; } }
		#endregion
	}
}
