using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMotorConnectionType : IfcEnergyConversionDeviceType
	{
		private IfcMotorConnectionTypeEnum? predefinedType = null;

		/// <summary>
		/// IfcMotorConnectionType.PredefinedType, type IfcMotorConnectionTypeEnum
		/// </summary>
		[ModelProperty]
		public IfcMotorConnectionTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}

	} // class IfcMotorConnectionType
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
