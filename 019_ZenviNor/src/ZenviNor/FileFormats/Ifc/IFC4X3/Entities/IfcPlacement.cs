namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	
	/// <summary>
	/// File: Ifc4x3/IfcPlacement.cs
	/// Title: IfcPlacement defines a geometric placement that can be used by other geometric entities to define their location and orientation.
	/// 
	/// HISTORY: Supertype since IFC1.0  
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPlacement : IfcGeometricRepresentationItem, ILocationProvider, IPlacementItem, IGeometricItem, IIfcEntity, IDrawingEntity
	{
		private IfcPoint location;
		ILocationPoint ILocationProvider.GetLocation()
		{
			return (ILocationPoint)Location;
		}

		/// <summary>
		/// Title: Location 
		/// Description:  Position of the placement. This will be the position of the placement (for coordinate systems - the origin) in the basis of another placement if relativity is used, or the absolute position.
		/// </summary>
		[IfcAttribute]
		public IfcPoint Location
		{
			get
			{
				return location;
			} 

			set
			{
				location = value;
			} 
		}
	} 
}
