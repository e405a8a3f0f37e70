namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcTrackElementTypeEnum
	{
				BLOCKINGDEVICE,
				DERAILER,
				FROG,
				HALF_SET_OF_BLADES,
				SLEEPER,
				SPEEDREGULATOR,
				TRACKENDOFALIGNMENT,
				VEHICLESTOP,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcTrackElementTypeEnum
