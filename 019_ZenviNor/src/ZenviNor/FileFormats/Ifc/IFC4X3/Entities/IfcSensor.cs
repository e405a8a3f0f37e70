using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IAI: A sensor is able to capture a physical condition within a distribution system, such as temperature, pressure, proximity, etc.</p>
    /// <p>Examples of such sensors include temperature sensors, pressure sensors, position and proximity sensors, photoelectric sensors, acoustic sensors, and so on.</p>
    /// <p>HISTORY New entity in IFC2x2</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSensor : IfcDistributionControlElement
    {

        #region Common Members
        #region Attributes
        private IfcSensorTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of sensor element from which the type required may be set by selection.
        /// </summary>
        [zkb]
        public IfcSensorTypeEnum? PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
