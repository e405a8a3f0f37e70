using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>A curve that results from trimming another curve (called basis curve) by placing point(s) on that curve as trimming points for the resulting curve.</summary>
	/// <remarks>
	///   <para>MasterRepresentation is used to define which trimming values will remain as defined as within any project, applied as overriding and controlling value.</para>
	///   <para>Note, that if only one trimming point exists, the end point shall be derived from the underlying BasisCurve.</para>
	///   </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTrimmedCurve : IfcBoundedCurve, IIfcTrimmedCurve
	{
		private IfcCurve basisCurve;
		private IfcCollection<IfcTrimmingSelect> trim1;
		private IfcCollection<IfcTrimmingSelect> trim2;
		private IfcBoolean senseAgreement;
		private System.Nullable<IfcTrimmingPreference> masterRepresentation;

		/// <summary>The basis for the curve trimming can be a curve of any type.</summary>
		[IfcProperty]
		public IfcCurve BasisCurve
		{
			get { return this.basisCurve;}
			set { this.basisCurve = value; }
		}

		/// <summary>First of the two trimming within this curve. The type of the two trimming points can be any of the following; IfcCartesianPoint, IfcParameterValue or IfcPointByDistanceExpression. The actual type of both trimming points shall be the same.</summary>
		[IfcProperty]
		[IfcItemType(ItemType=typeof(IfcTrimmingSelect))]
		public IfcCollection<IfcTrimmingSelect> Trim1
		{
			get { return this.trim1;}
			set { this.trim1 = value; }
		}

		/// <summary>Second of the two trimming points. The type of the two trimming points can be any of the following; IfcCartesianPoint, IfcParameterValue or IfcPointByDistanceExpression. The actual type of both trimming points shall be the same.</summary>
		[IfcProperty]
		[IfcItemType(ItemType=typeof(IfcTrimmingSelect))]
		public IfcCollection<IfcTrimmingSelect> Trim2
		{
			get { return this.trim2;}
			set { this.trim2 = value; }
		}

		/// <summary>Indicates whether the direction of the trimmed curve is the 'direct' direction along the basis curve. This direction of the trimmed curve is defined from Trim1 referring to Trim2. TRUE indicates that the trimmed curve starts from Trim1 and proceeds towards Trim2; following the arrow head, if present. FALSE indicates that the trimmed curve starts at Trim2 and proceeds towards Trim1; following the arrow head, if present.</summary>
		[IfcProperty]
		public IfcBoolean SenseAgreement
		{
			get { return this.senseAgreement;}
			set { this.senseAgreement = value; }
		}

		/// <summary>Indicator of the preferred item within the representation. If not set, none of the two trimming selections has a preferred status.</summary>
		[IfcProperty]
		public System.Nullable<IfcTrimmingPreference> MasterRepresentation
		{
			get { return this.masterRepresentation;}
			set { this.masterRepresentation = value; }
		}
		
		IIfcCurve IIfcTrimmedCurve.GetBasisCurve()
		{
			return this.BasisCurve;
		}
		IfcCollection<IIfcSelect> IIfcTrimmedCurve.GetTrim1()
		{
			return this.Trim1.Select<IIfcSelect>(x => { return x; });
		}
		IfcCollection<IIfcSelect> IIfcTrimmedCurve.GetTrim2()
		{
			return this.Trim2.Select<IIfcSelect>(x => { return x; });
		}
		bool IIfcTrimmedCurve.GetSenseAgreement()
		{
			return this.SenseAgreement.Value;
		}		
	}
	
}
