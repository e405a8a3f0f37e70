using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> A unit of monetary currency used as the unit in which costs are measured. With the use of a particular <see cref="IFC4.IfcCurrencyRelationship"/>, it is possible to use <b>IfcMonetaryUnit</b>'s of different currencies.
	///</para>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMonetaryUnit4 : IfcEntityBase
	{
		private IfcLabel4 gawz;

		///<summary>
		///Name of the currency in accordance with the ISO 4217 name designation (see ISO 4217 Information codes for the representation of currencies and funds).
		///EXPRESS Specification:
		///<code>
		///(* 	SELF\IfcMonetaryUnit.Currency : 
		///	IfcLabel;
		///*)
		///</code>
		///</summary>
		///
		[EntityAttribute]
		public IfcLabel4 Currency
		{
			get
			{
				
				return gawz;
			}
			set
			{
				gawz = value; 
			}
		}
	}
}
