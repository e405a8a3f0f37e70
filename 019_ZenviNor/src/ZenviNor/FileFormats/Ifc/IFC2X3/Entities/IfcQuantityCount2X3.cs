using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcQuantityCount2X3"/>.
    /// ENTITY IfcQuantityCount
    ///   SUBTYPE OF (IfcPhysicalSimpleQuantity);
    ///   CountValue : IfcCountMeasure;
    /// END_ENTITY; -- IfcQuantityCount
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcQuantityCount2X3 : IfcPhysicalSimpleQuantity2X3
    {
        private IfcCountMeasure2X3 _countValue;

        /// <summary>
        /// CountValue
        /// </summary>
        [EntityAttribute]
        public IfcCountMeasure2X3 CountValue
        {
            get
            {
                return _countValue;
            }
            set
            {
                _countValue = value;
            }
        }
    }
}
