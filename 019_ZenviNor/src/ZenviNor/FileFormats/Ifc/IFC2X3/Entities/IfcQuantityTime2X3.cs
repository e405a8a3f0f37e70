using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcQuantityTime2X3"/>.
    /// ENTITY IfcQuantityTime
    ///   SUBTYPE OF (IfcPhysicalSimpleQuantity);
    ///   TimeValue : IfcTimeMeasure;
    /// END_ENTITY; -- IfcQuantityTime
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcQuantityTime2X3 : IfcPhysicalSimpleQuantity2X3
    {
        private IfcTimeMeasure2X3 _timeValue;

        /// <summary>
        /// TimeValue
        /// </summary>
        [EntityAttribute]
        public IfcTimeMeasure2X3 TimeValue
        {
            get
            {
                return _timeValue;
            }
            set
            {
                _timeValue = value;
            }
        }
    }
}
