using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// An IfcMaterialLayerSetUsage defines the use of a material layer set as a material for an element.
	/// It associates the layer set with a reference line and direction, plus an offset from this line.
	/// I.e., the individual layers are arranged vertically to the reference line or vertically to the reference surface.
	/// A typical example is the IfcMaterialLayerSetUsage for a wall, where the layers are directed from the base line of the wall.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcMaterialLayerSetUsage4 : IfcMaterialUsageDefinition4
	{
		IfcMaterialLayerSet4 _ForLayerSet;
		/// <summary>
		/// Reference to the material layer set which is invoked by this usage.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcMaterialLayerSet4 ForLayerSet
		{
			get { return _ForLayerSet; }
			set { _ForLayerSet = value; }
		}
		IfcLayerSetDirectionEnum4? _LayerSetDirection;
		/// <summary>
		/// <blockquote cite="ISO 10303-44"><p><em>LayerSetDirection: </em> A statement of the principle direction of the layer set with respect to the reference line.</p></blockquote>
		/// </summary>
		[EntityAttributeAttribute]
		public IfcLayerSetDirectionEnum4? LayerSetDirection
		{
			get { return _LayerSetDirection; }
			set { _LayerSetDirection = value; }
		}
		IfcDirectionSenseEnum4? _DirectionSense;
		/// <summary>
		/// A statement whether the positive axis direction is directed away or into the side of the element (i.e. intruding). 
		/// </summary>
		[EntityAttributeAttribute]
		public IfcDirectionSenseEnum4? DirectionSense
		{
			get { return _DirectionSense; }
			set { _DirectionSense = value; }
		}
		IfcLengthMeasure4 _OffsetFromReferenceLine;
		/// <summary>
		/// A length measure defining the offset in the direction of the layers from the generating construction element axis (Positive away from axis location).
		/// </summary>
		[EntityAttributeAttribute]
		public IfcLengthMeasure4 OffsetFromReferenceLine
		{
			get { return _OffsetFromReferenceLine; }
			set { _OffsetFromReferenceLine = value; }
		}
		IfcPositiveLengthMeasure4 _ReferenceExtent;
		/// <summary>
		/// Optional extent of the generating construction element to which the dimensions given for the layers are referenced.
		/// </summary>
		[EntityAttributeAttribute]
		public IfcPositiveLengthMeasure4 ReferenceExtent
		{
			get { return _ReferenceExtent; }
			set { _ReferenceExtent = value; }
		}
	}
	
}
