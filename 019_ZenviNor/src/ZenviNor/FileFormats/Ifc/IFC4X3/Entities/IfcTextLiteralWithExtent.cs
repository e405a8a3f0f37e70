namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTextLiteralWithExtent : IfcTextLiteral, IIfcTextLiteralWithExtent, IIfcTextLiteral, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
	{
		#region fields

		private IfcPlanarExtent extent;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoxAlignment boxAlignment;

		#endregion

		#region properties

		IIfcPlanarExtent IIfcTextLiteralWithExtent.GetExtent()
		{
			return this.Extent;
		}

		string IIfcTextLiteralWithExtent.GetBoxAlignment()
		{
			return this.BoxAlignment.Value.Value;
		}
		[IfcAttribute()]

		public IfcPlanarExtent Extent
		{
			get
			{
				return this.extent;
			}
			set
			{
				this.extent = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoxAlignment BoxAlignment
		{
			get
			{
				return this.boxAlignment;
			}
			set
			{
				this.boxAlignment = value;
			}
		}
		#endregion
	}

}
