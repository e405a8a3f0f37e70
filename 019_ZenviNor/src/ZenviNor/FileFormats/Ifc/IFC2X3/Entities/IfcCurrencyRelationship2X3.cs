using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCurrencyRelationship2X3 : IfcEntityBase
	{
	
		/// <summary>
		/// <p>Parameter RelatingMonetaryUnit</p>
		/// </summary>
		[EntityAttribute]
		public IfcMonetaryUnit2X3 RelatingMonetaryUnit
		{
			get; set;
		}
	
		/// <summary>
		/// <p>Parameter RelatedMonetaryUnit</p>
		/// </summary>
		[EntityAttribute]
		public IfcMonetaryUnit2X3 RelatedMonetaryUnit
		{
			get; set;
		}
	
		/// <summary>
		/// <p>Parameter ExchangeRate</p>
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveRatioMeasure2X3 ExchangeRate
		{
			get; set;
		}
	
		/// <summary>
		/// <p>Parameter RateDateTime</p>
		/// </summary>
		[EntityAttribute]
		public IfcDateAndTime2X3 RateDateTime
		{
			get; set;
		}
	
		/// <summary>
		/// <p>Parameter RateSource</p>
		/// </summary>
		[EntityAttribute]
		public IfcLibraryInformation2X3 RateSource
		{
			get; set;
		}
	
	}
}
