namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDuctSilencer : IfcFlowTreatmentDevice
	{
		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDuctSilencerTypeEnum? PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDuctSilencerTypeEnum? predefinedType;
	}
}
