namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcTimeSeriesDataTypeEnum
	{
				CONTINUOUS,
				DISCRETE,
				DISCRETEBINARY,
				PIECEWISEBINARY,
				PIECEWISECONSTANT,
				PIECEWISECONTINUOUS,
				NOTDEFINED,
	} // end IfcTimeSeriesDataTypeEnum
