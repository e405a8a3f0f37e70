/*
 * Holds the attribute values of a reinforcing mesh type as plain fields behind public properties,
 * on top of what IfcReinforcingElementType4X3 already carries. Each property is marked with
 * EntityAttribute and only reads or writes its own backing field. No property reads another, so
 * they can be set in any order. The class checks no value and derives nothing. ComVisible(false)
 * keeps the type hidden from COM clients.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using System = global::System;
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcReinforcingMeshType4X3 : IfcReinforcingElementType4X3
	{
		/// <summary>
		/// Nullable enum: null means no predefined type was given, and it stays null until the
		/// setter is called.
		/// </summary>
		private PredefinedTypes.IfcReinforcingMeshTypeEnum4X3? predefinedType;
		/// <summary>
		/// Lengths, diameters and spacings use the positive-length measure type, but these setters
		/// add no check of their own, so any range rule rests on that type alone.
		/// </summary>
		private PredefinedTypes.IfcPositiveLengthMeasure4X3 meshLength;
		private PredefinedTypes.IfcPositiveLengthMeasure4X3 meshWidth;
		private PredefinedTypes.IfcPositiveLengthMeasure4X3 longitudinalBarNominalDiameter;
		private PredefinedTypes.IfcPositiveLengthMeasure4X3 transverseBarNominalDiameter;
		/// <summary>
		/// The cross-section areas are stored beside the nominal diameters and neither is computed
		/// from the other. A caller that changes a diameter must update the matching area itself.
		/// </summary>
		private PredefinedTypes.IfcAreaMeasure4X3 longitudinalBarCrossSectionArea;
		private PredefinedTypes.IfcAreaMeasure4X3 transverseBarCrossSectionArea;
		private PredefinedTypes.IfcPositiveLengthMeasure4X3 longitudinalBarSpacing;
		private PredefinedTypes.IfcPositiveLengthMeasure4X3 transverseBarSpacing;
		private PredefinedTypes.IfcLabel4X3 bendingShapeCode;
		/// <summary>
		/// BendingParameters returns this field as is, including its default before any assignment,
		/// so readers must handle a collection that was never set.
		/// </summary>
		private IfcCollection<PredefinedTypes.IfcBendingParameterSelect4X3> bendingParameters;

		[EntityAttribute]
		public System.Nullable<PredefinedTypes.IfcReinforcingMeshTypeEnum4X3> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			set
			{
				this.predefinedType = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcPositiveLengthMeasure4X3 MeshLength
		{
			get
			{
				return this.meshLength;
			}
			set
			{
				this.meshLength = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcPositiveLengthMeasure4X3 MeshWidth
		{
			get
			{
				return this.meshWidth;
			}
			set
			{
				this.meshWidth = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcPositiveLengthMeasure4X3 LongitudinalBarNominalDiameter
		{
			get
			{
				return this.longitudinalBarNominalDiameter;
			}
			set
			{
				this.longitudinalBarNominalDiameter = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcPositiveLengthMeasure4X3 TransverseBarNominalDiameter
		{
			get
			{
				return this.transverseBarNominalDiameter;
			}
			set
			{
				this.transverseBarNominalDiameter = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcAreaMeasure4X3 LongitudinalBarCrossSectionArea
		{
			get
			{
				return this.longitudinalBarCrossSectionArea;
			}
			set
			{
				this.longitudinalBarCrossSectionArea = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcAreaMeasure4X3 TransverseBarCrossSectionArea
		{
			get
			{
				return this.transverseBarCrossSectionArea;
			}
			set
			{
				this.transverseBarCrossSectionArea = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcPositiveLengthMeasure4X3 LongitudinalBarSpacing
		{
			get
			{
				return this.longitudinalBarSpacing;
			}
			set
			{
				this.longitudinalBarSpacing = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcPositiveLengthMeasure4X3 TransverseBarSpacing
		{
			get
			{
				return this.transverseBarSpacing;
			}
			set
			{
				this.transverseBarSpacing = value;
			}
		}

		[EntityAttribute]
		public PredefinedTypes.IfcLabel4X3 BendingShapeCode
		{
			get
			{
				return this.bendingShapeCode;
			}
			set
			{
				this.bendingShapeCode = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(PredefinedTypes.IfcBendingParameterSelect4X3))]
		public IfcCollection<PredefinedTypes.IfcBendingParameterSelect4X3> BendingParameters
		{
			get
			{
				return this.bendingParameters;
			}
			set
			{
				this.bendingParameters = value;
			}
		}
	}
}
