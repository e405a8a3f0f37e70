using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMonetaryUnit : Entities.IfcEntityBase
	{
		public IfcMonetaryUnit()
			: base()
		{
		}
		Types.IfcLabel currency;
		/// <summary>
		/// The currency of the monetary unit.
		/// </summary>
		[FromParserAttribute]
		public Types.IfcLabel Currency
		{
			get
			{
				return currency; 
			}
			set
			{
				currency = value; 
			}
		}

	}
}
