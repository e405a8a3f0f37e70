using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElementQuantity4 : IfcQuantitySet4 
    {
        private IfcLabel4 _methodOfMeasurement;
        private IfcCollection<IfcPhysicalQuantity4> _quantities;

        [EntityAttribute]
        public IfcLabel4 MethodOfMeasurement { get => _methodOfMeasurement; set => _methodOfMeasurement = value; }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPhysicalQuantity4))]
        public IfcCollection<IfcPhysicalQuantity4> Quantities { get => _quantities; set => _quantities = value; }
    }
}
