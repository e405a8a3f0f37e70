namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcTendonConduitType : IfcReinforcingElementType
	{
		#region fields

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTendonConduitTypeEnum> predefinedType;

		#endregion

		#region properties

		[IfcAttribute()]

		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTendonConduitTypeEnum> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			set
			{
				this.predefinedType = value;
			}
		}
		#endregion
	}

}
