using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcMonetaryUnit2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcEntityBase
	{

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCurrencyEnum2X3> currency;

		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCurrencyEnum2X3> Currency
		{
			get
			{
				return this.currency;
			}
			set
			{
				this.currency = value;
			}
		}
	}
}
