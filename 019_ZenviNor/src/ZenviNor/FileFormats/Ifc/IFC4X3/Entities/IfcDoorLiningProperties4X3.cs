/*
 * Holds the lining, threshold, transom and casing measurements of a door, plus a shape aspect
 * reference, as thirteen mutable properties on a subclass of IfcPreDefinedPropertySet4X3. Each
 * property reads and writes only its own private field. No property converts a value or touches
 * another field, so the properties can be set in any order and none depends on another. Every
 * property carries EntityAttribute.
 */
using V = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
#pragma warning disable CS1591

	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcDoorLiningProperties4X3 : IfcPreDefinedPropertySet4X3
	{
		/// <summary>
		/// Depths and thicknesses use the positive and non-negative measure types, while offsets
		/// use the signed IfcLengthMeasure4X3. Every setter here passes its value straight into the
		/// field.
		/// </summary>
		private V::IfcPositiveLengthMeasure4X3 liningDepth;
		[EntityAttribute]
		public V::IfcPositiveLengthMeasure4X3 LiningDepth { get => liningDepth;  set => liningDepth = value; }

		private V::IfcNonNegativeLengthMeasure4X3 liningThickness;
		[EntityAttribute]
		public V::IfcNonNegativeLengthMeasure4X3 LiningThickness { get => liningThickness;  set => liningThickness = value; }

		private V::IfcPositiveLengthMeasure4X3 thresholdDepth;
		[EntityAttribute]
		public V::IfcPositiveLengthMeasure4X3 ThresholdDepth { get => thresholdDepth;  set => thresholdDepth = value; }

		private V::IfcNonNegativeLengthMeasure4X3 thresholdThickness;
		[EntityAttribute]
		public V::IfcNonNegativeLengthMeasure4X3 ThresholdThickness { get => thresholdThickness;  set => thresholdThickness = value; }

		private V::IfcNonNegativeLengthMeasure4X3 transomThickness;
		[EntityAttribute]
		public V::IfcNonNegativeLengthMeasure4X3 TransomThickness { get => transomThickness;  set => transomThickness = value; }

		private V::IfcLengthMeasure4X3 transomOffset;
		[EntityAttribute]
		public V::IfcLengthMeasure4X3 TransomOffset { get => transomOffset;  set => transomOffset = value; }

		private V::IfcLengthMeasure4X3 liningOffset;
		[EntityAttribute]
		public V::IfcLengthMeasure4X3 LiningOffset { get => liningOffset;  set => liningOffset = value; }

		private V::IfcLengthMeasure4X3 thresholdOffset;
		[EntityAttribute]
		public V::IfcLengthMeasure4X3 ThresholdOffset { get => thresholdOffset;  set => thresholdOffset = value; }

		private V::IfcPositiveLengthMeasure4X3 casingThickness;
		[EntityAttribute]
		public V::IfcPositiveLengthMeasure4X3 CasingThickness { get => casingThickness;  set => casingThickness = value; }

		private V::IfcPositiveLengthMeasure4X3 casingDepth;
		[EntityAttribute]
		public V::IfcPositiveLengthMeasure4X3 CasingDepth { get => casingDepth;  set => casingDepth = value; }

		/// <summary>
		/// This is the only property here that holds another entity type rather than a measure, and
		/// it is stored exactly as assigned.
		/// </summary>
		private IfcShapeAspect4X3 shapeAspectStyle;
		[EntityAttribute]
		public IfcShapeAspect4X3 ShapeAspectStyle { get => shapeAspectStyle;  set => shapeAspectStyle = value; }

		/// <summary>
		/// The X and Y panel offsets are separate fields, so setting one leaves the other
		/// unchanged; a full offset needs both assigned.
		/// </summary>
		private V::IfcLengthMeasure4X3 liningToPanelOffsetX;
		[EntityAttribute]
		public V::IfcLengthMeasure4X3 LiningToPanelOffsetX { get => liningToPanelOffsetX;  set => liningToPanelOffsetX = value; }

		private V::IfcLengthMeasure4X3 liningToPanelOffsetY;
		[EntityAttribute]
		public V::IfcLengthMeasure4X3 LiningToPanelOffsetY { get => liningToPanelOffsetY;  set => liningToPanelOffsetY = value; }
	}
}
#pragma warning restore CS1591
