namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcSwitchingDeviceTypeEnum
	{
				CONTACTOR,
				DIMMERSWITCH,
				EMERGENCYSTOP,
				KEYPAD,
				MOMENTARYSWITCH,
				RELAY,
				SELECTORSWITCH,
				STARTER,
				START_AND_STOP_EQUIPMENT,
				SWITCHDISCONNECTOR,
				TOGGLESWITCH,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcSwitchingDeviceTypeEnum
