using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>Defines the style of a <c>IfcAnnotationFillArea</c> occurrence, comprising (optional) outline and internal fill properties. The outline (border) may be defined by any of: surface colour; 3d (surface) curve; 2d (annotation) curve. Internal fill definition may be by solid surface colour, cross-hatching, elements (symbols) within an array, or (reuse of) another annotation fill area.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFillAreaStyle2X3 : IfcPresentationStyle2X3
	{
		private IfcCollection<IfcFillStyleSelect2X3> fillStyles;
		///<summary>
		///<para>FillStyles (IfcPresentationStyle [1:?], optional) One or more definitCurve styles which define the fill for the defined area. At present only <c>IfcFillAreaStyleHatching</c>, <c>IfcFillAreaStyleTiles</c> or <c>IfcColour</c> may be used.</para>
		///</summary>
		///<remarks>
		///<para> 
		///The case where only one attribute is provided is represented by using the appropriate select: IfcFillStyleSelect. 
		///</para>
		///</remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcFillStyleSelect2X3))]
		public IfcCollection<IfcFillStyleSelect2X3> FillStyles
		{
			get
			{
				return this.fillStyles;
			}
			set
			{
				this.fillStyles = value;
			}
		}
	}
}
