using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcQuantityLength2X3"/>.
    /// ENTITY IfcQuantityLength
    ///   SUBTYPE OF (IfcPhysicalSimpleQuantity);
    ///   LengthValue : IfcLengthMeasure;
    /// END_ENTITY; -- IfcQuantityLength
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcQuantityLength2X3 : IfcPhysicalSimpleQuantity2X3
    {
        private IfcLengthMeasure2X3 _lengthValue;

        /// <summary>
        /// LengthValue
        /// </summary>
        [EntityAttribute]
        public IfcLengthMeasure2X3 LengthValue
        {
            get
            {
                return _lengthValue;
            }
            set
            {
                _lengthValue = value;
            }
        }
    }
}
