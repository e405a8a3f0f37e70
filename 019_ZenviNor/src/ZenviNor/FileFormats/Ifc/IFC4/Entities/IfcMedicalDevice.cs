using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMedicalDevice : Entities.IfcFlowTerminal
	{
		public IfcMedicalDevice()
			: base()
		{
		}
		System.Nullable<IfcMedicalDeviceTypeEnum> predefinedType;
		/// <summary>
		/// Identifies the function or use of the medical device.
		/// </summary>
		[FromParserAttribute]
		public IfcMedicalDeviceTypeEnum? PredefinedType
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
