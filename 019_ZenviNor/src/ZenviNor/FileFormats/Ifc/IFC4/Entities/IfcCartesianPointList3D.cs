namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCartesianPointList3D : IfcCartesianPointList
	{
		private IfcCollection2D<IfcLengthMeasure> _coordList; 
		/// <summary>&lt;para&gt;The coordinate points, given for each axis in order, and for each point in sequence. A minimum of two points must be provided. The direction from one point to the next defines the global u direction of the IfcIndexedPolyCurve. No further interpretation of the list is required, i.e. Segments and Intersections are not needed as for polycurve definitions. The list as specified may however not contain two subsequent geometrically identical points.&lt;/para&gt;</summary>
		[EntityMember]
		[CollectionItemType(ItemType = typeof(IfcLengthMeasure))]
		public IfcCollection2D<IfcLengthMeasure> CoordList { get { return _coordList; } set { _coordList = value; } }
	}
}
