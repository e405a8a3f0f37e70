namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcTessellatedFaceSet : IfcTessellatedItem
	{
		#region fields

		private IfcCartesianPointList3D coordinates;

		#endregion

		#region properties

		[IfcAttribute()]

		public IfcCartesianPointList3D Coordinates
		{
			get
			{
				return this.coordinates;
			}
			set
			{
				this.coordinates = value;
			}
		}
		#endregion
	}

}
