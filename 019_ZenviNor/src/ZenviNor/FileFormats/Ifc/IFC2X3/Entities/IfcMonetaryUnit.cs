using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMonetaryUnit : IfcEntityBase
	{
		private IfcCurrencyEnum? currency = null;

		/// <summary>
		/// IfcMonetaryUnit.Currency, type IfcCurrencyEnum
		/// </summary>
		[ModelProperty]
		public IfcCurrencyEnum? Currency
		{
			get { return this.currency; }
			set { this.currency = value; }
		}

	} // class IfcMonetaryUnit
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
