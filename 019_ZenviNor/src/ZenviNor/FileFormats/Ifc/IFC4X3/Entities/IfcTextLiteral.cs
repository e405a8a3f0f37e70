namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTextLiteral : IfcGeometricRepresentationItem, IIfcTextLiteral, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
	{
		#region fields

		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPresentableText literal;
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAxis2Placement placement;
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextPath> path;

		#endregion

		#region properties

		string IIfcTextLiteral.GetText()
		{
			return this.Literal.Value;
		}

		IfcSelect IIfcTextLiteral.GetPlacement()
		{
			return this.Placement;
		}
		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPresentableText Literal
		{
			get
			{
				return this.literal;
			}
			set
			{
				this.literal = value;
			}
		}

		[IfcAttribute()]

		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAxis2Placement Placement
		{
			get
			{
				return this.placement;
			}
			set
			{
				this.placement = value;
			}
		}

		[IfcAttribute()]

		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTextPath> Path
		{
			get
			{
				return this.path;
			}
			set
			{
				this.path = value;
			}
		}
		#endregion
	}

}
