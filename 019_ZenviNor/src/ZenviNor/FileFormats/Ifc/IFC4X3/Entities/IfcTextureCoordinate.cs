namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcTextureCoordinate : IfcPresentationItem
	{
		#region fields

		private IfcCollection<IfcSurfaceTexture> maps;

		#endregion

		#region properties

		[IfcAttribute()]
		[IfcCollectionAttribute(ItemType = typeof(IfcSurfaceTexture))]

		public IfcCollection<IfcSurfaceTexture> Maps
		{
			get
			{
				return this.maps;
			}
			set
			{
				this.maps = value;
			}
		}
		#endregion
	}

}
