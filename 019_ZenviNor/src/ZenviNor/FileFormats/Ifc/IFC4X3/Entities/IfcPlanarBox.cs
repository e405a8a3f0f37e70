namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	
	/// <summary>
	/// File: Ifc4x3/IfcPlanarBox.cs
	/// Title: The IfcPlanar-Box is a specialization of an IfcPlanarExtent in which the size does not depend upon the size of the represented item.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPlanarBox : IfcPlanarExtent
	{
		private IfcAxis2Placement placement;
		/// <summary>
		/// Title: Placement 
		/// Description:  The placement of the planar extent, which contributes between four side lines to the bounding rectangle. The placement attribute is completely independant of work residing in other areas of the schema.
		/// </summary>
		[IfcAttribute]
		public IfcAxis2Placement Placement
		{
			get
			{
				return placement;
			} 

			set
			{
				placement = value;
			} 
		}
	} 
}
