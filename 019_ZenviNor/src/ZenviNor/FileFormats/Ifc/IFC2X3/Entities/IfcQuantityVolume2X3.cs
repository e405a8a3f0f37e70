using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcQuantityVolume2X3"/>.
    /// ENTITY IfcQuantityVolume
    ///   SUBTYPE OF (IfcPhysicalSimpleQuantity);
    ///   VolumeValue : IfcVolumeMeasure;
    /// END_ENTITY; -- IfcQuantityVolume
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcQuantityVolume2X3 : IfcPhysicalSimpleQuantity2X3
    {
        private IfcVolumeMeasure2X3 _volumeValue;

        /// <summary>
        /// VolumeValue
        /// </summary>
        [EntityAttribute]
        public IfcVolumeMeasure2X3 VolumeValue
        {
            get
            {
                return _volumeValue;
            }
            set
            {
                _volumeValue = value;
            }
        }
    }
}
