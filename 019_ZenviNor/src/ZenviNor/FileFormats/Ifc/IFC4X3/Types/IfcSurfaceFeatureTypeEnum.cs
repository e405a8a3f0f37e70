namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcSurfaceFeatureTypeEnum
	{
				DEFECT,
				HATCHMARKING,
				LINEMARKING,
				MARK,
				NONSKIDSURFACING,
				PAVEMENTSURFACEMARKING,
				RUMBLESTRIP,
				SYMBOLMARKING,
				TAG,
				TRANSVERSERUMBLESTRIP,
				TREATMENT,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcSurfaceFeatureTypeEnum
