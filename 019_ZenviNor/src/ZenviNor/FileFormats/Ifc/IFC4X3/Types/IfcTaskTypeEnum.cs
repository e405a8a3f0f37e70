namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcTaskTypeEnum
	{
				ADJUSTMENT,
				ATTENDANCE,
				CALIBRATION,
				CONSTRUCTION,
				DEMOLITION,
				DISMANTLE,
				DISPOSAL,
				EMERGENCY,
				INSPECTION,
				INSTALLATION,
				LOGISTIC,
				MAINTENANCE,
				MOVE,
				OPERATION,
				REMOVAL,
				RENOVATION,
				SAFETY,
				SHUTDOWN,
				STARTUP,
				TESTING,
				TROUBLESHOOTING,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcTaskTypeEnum
