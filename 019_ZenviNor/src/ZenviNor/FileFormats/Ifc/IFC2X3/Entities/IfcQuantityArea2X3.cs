using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcQuantityArea2X3"/>.
    /// ENTITY IfcQuantityArea
    ///   SUBTYPE OF (IfcPhysicalSimpleQuantity);
    ///   AreaValue : IfcAreaMeasure;
    /// END_ENTITY; -- IfcQuantityArea
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcQuantityArea2X3 : IfcPhysicalSimpleQuantity2X3
    {
        private IfcAreaMeasure2X3 _areaValue;

        /// <summary>
        /// AreaValue
        /// </summary>
        [EntityAttribute]
        public IfcAreaMeasure2X3 AreaValue
        {
            get
            {
                return _areaValue;
            }
            set
            {
                _areaValue = value;
            }
        }
    }
}
