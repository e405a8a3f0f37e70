using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcStackTerminal : IfcFlowTerminal
	{
		private Nullable<IfcStackTerminalTypeEnum> predefinedType;

		[zkb]
		public Nullable<IfcStackTerminalTypeEnum> PredefinedType
		{
			get { return predefinedType;}
			set { predefinedType = value;}
		}
	}
}
