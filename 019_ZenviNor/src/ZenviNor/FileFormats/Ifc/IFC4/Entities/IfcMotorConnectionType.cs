using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMotorConnectionType : Entities.IfcEnergyConversionDeviceType
	{
		public IfcMotorConnectionType()
			: base()
		{
		}
		System.Nullable<IfcMotorConnectionTypeEnum> predefinedType;
		/// <summary>
		/// Identifies the predefined type of the motor connection type.
		/// </summary>
		[FromParserAttribute]
		public IfcMotorConnectionTypeEnum? PredefinedType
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
