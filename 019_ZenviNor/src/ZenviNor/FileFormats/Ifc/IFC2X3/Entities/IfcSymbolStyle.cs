using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using ZenviNor.FileFormats.IFC.IFC2X3;
	using ZenviNor;
	using ZenviNor.FileFormats.Ifc;
	using ZenviNor.FileFormats.Ifc.IFC2X3;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;

	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSymbolStyle : IfcPresentationStyle
	{
		private IfcSymbolStyleSelect styleOfSymbol;
		[CustomAttribute]
		public IfcSymbolStyleSelect StyleOfSymbol
		{
			get
			{
				return styleOfSymbol;
			}
			set
			{
				styleOfSymbol = value;
			}
		}
	} // IfcSymbolStyle
}
