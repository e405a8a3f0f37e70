namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.Collections.Generic;

    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCartesianPoint : IfcPoint, IPoint
	{
		private IfcCollection<IfcLengthMeasure> _coordinates; 
		/// <summary>&lt;para&gt;List of length measures used to define the position of the Cartesian point. In the case of a three dimensional Cartesian point the list shall contain three values, in the case of a two dimensional Cartesian-point two values. The coordinate values are stored in the same order as the coordinate axes are specified.&lt;/para&gt;</summary>
		[EntityMember]
		[CollectionItemType(ItemType = typeof(IfcLengthMeasure))]
		public IfcCollection<IfcLengthMeasure> Coordinates { get { return _coordinates; } set { _coordinates = value; } }

		IfcCollection<double> IPoint.GetCoordinates() => Coordinates.Select<double>(p => p.Value);
	}
}
