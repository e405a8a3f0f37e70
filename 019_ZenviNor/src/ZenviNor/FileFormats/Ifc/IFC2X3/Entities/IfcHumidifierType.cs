using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcHumidifierType

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcHumidifierType : IfcEnergyConversionDeviceType
	{
#region Private Methods

#endregion
#region Private Fields
		private IfcHumidifierTypeEnum? predefinedType;//0
#endregion

#region Public Properties
		[Order( 0 )]
		public IfcHumidifierTypeEnum? PredefinedType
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

#endregion

	}
}
