using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurrencyRelationship4X3 : IfcResourceLevelRelationship4X3
    {
        #region Implementation of IfcCurrencyRelationship
        IfcMonetaryUnit4X3 relatingMonetaryUnit;
		[EntityAttribute]
        public IfcMonetaryUnit4X3 RelatingMonetaryUnit
        {
			get => relatingMonetaryUnit;
			set => relatingMonetaryUnit = value;
		}
		IfcMonetaryUnit4X3 relatedMonetaryUnit;
		[EntityAttribute]
        public IfcMonetaryUnit4X3 RelatedMonetaryUnit
        {
			get => relatedMonetaryUnit;
			set => relatedMonetaryUnit = value;
		}
		IfcPositiveRatioMeasure4X3 exchangeRate;
		[EntityAttribute]
        public IfcPositiveRatioMeasure4X3 ExchangeRate
        {
			get => exchangeRate;
			set => exchangeRate = value;
		}
		IfcDateTime4X3 rateDateTime;
		[EntityAttribute]
        public IfcDateTime4X3 RateDateTime
        {
			get => rateDateTime;
			set => rateDateTime = value;
		}
		IfcLibraryInformation4X3 rateSource;
		[EntityAttribute]
        public IfcLibraryInformation4X3 RateSource
        {
			get => rateSource;
			set => rateSource = value;
		}
        #endregion
    }
}
