using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcCurrencyRelationship4 : IfcResourceLevelRelationship4
    {
        [EntityAttribute]
        public IfcMonetaryUnit4 RelatingMonetaryUnit { get; set; }

        [EntityAttribute]
        public IfcMonetaryUnit4 RelatedMonetaryUnit { get; set; }

        [EntityAttribute]
        public IfcPositiveRatioMeasure4 ExchangeRate { get; set; }

        [EntityAttribute]
        public IfcDateTime4 RateDateTime { get; set; }

        [EntityAttribute]
        public IfcLibraryInformation4 RateSource { get; set; }
    }
}
