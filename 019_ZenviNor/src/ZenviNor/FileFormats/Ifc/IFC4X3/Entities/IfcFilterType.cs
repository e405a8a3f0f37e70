using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
	
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFilterType : IfcFlowTreatmentDeviceType
	{
		private IfcFilterTypeEnum? predefinedType;
		
		[LateBoundPropertyAttribute()]
		public IfcFilterTypeEnum? PredefinedType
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
	} 
}
