namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcSimplePropertyTemplateTypeEnum
	{
				P_BOUNDEDVALUE,
				P_ENUMERATEDVALUE,
				P_LISTVALUE,
				P_REFERENCEVALUE,
				P_SINGLEVALUE,
				P_TABLEVALUE,
				Q_AREA,
				Q_COUNT,
				Q_LENGTH,
				Q_NUMBER,
				Q_TIME,
				Q_VOLUME,
				Q_WEIGHT,
	} // end IfcSimplePropertyTemplateTypeEnum
