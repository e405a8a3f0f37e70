using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcQuantityWeight2X3"/>.
    /// ENTITY IfcQuantityWeight
    ///   SUBTYPE OF (IfcPhysicalSimpleQuantity);
    ///   WeightValue : IfcMassMeasure;
    /// END_ENTITY; -- IfcQuantityWeight
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcQuantityWeight2X3 : IfcPhysicalSimpleQuantity2X3
    {
        private IfcMassMeasure2X3 _weightValue;

        /// <summary>
        /// WeightValue
        /// </summary>
        [EntityAttribute]
        public IfcMassMeasure2X3 WeightValue
        {
            get
            {
                return _weightValue;
            }
            set
            {
                _weightValue = value;
            }
        }
    }
}
