namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Deserialize;
	using SelectTypes;
	using TypeEnums;

	/// <summary>
	/// <para>
	/// The IfcZShapeProfileDef is a subtype of IfcParameterizedProfileDef. It is specified by the depth of the Z form, a flange width, a web thickness, a flange thickness, a fillet radius and an edge radius.
	/// </para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcZShapeProfileDef4X3 : IfcParameterizedProfileDef4X3, IBoundingBoxProvider, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		double IBoundingBoxProvider.GetMinX()
		{
			return Depth.Value.Value;
		}
		double IBoundingBoxProvider.GetMaxX()
		{
			return FlangeWidth.Value.Value;
		}
		double IBoundingBoxProvider.GetMinY()
		{
			return WebThickness.Value.Value;
		}
		double IBoundingBoxProvider.GetMaxY()
		{
			return FlangeThickness.Value.Value;
		}
		double IBoundingBoxProvider.GetMinZ()
		{
			return FilletRadius == null ? 0 : FilletRadius.Value.Value;
		}
		double IBoundingBoxProvider.GetMaxZ()
		{
			return EdgeRadius == null ? 0 : EdgeRadius.Value.Value;
		}

		/// <summary>
		/// <para>
		/// The overall depth of the section.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 Depth { get; set; }

		/// <summary>
		/// <para>
		/// Width of the flange(s).
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 FlangeWidth { get; set; }

		/// <summary>
		/// <para>
		/// Thickness of the web.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 WebThickness { get; set; }

		/// <summary>
		/// <para>
		/// Thickness of the flange(s).
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 FlangeThickness { get; set; }

		/// <summary>
		/// <para>
		/// Fillet radius between the web and the flange(s). The fillet radius is used in a way that it lies completely within the total cross-sectional area, measuring between the edges of the flange and the web.
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 FilletRadius { get; set; }

		/// <summary>
		/// <para>
		/// Radius of the free edge(s).
		/// </para>
		/// </summary>
		/// 
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure4X3 EdgeRadius { get; set; }
	}
}
