using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IAI: This entity defines a pre-defined type of sensor that fulfills a particular function.</p>
    /// <p>HISTORY New entity in IFC2x2</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSensorType : IfcDistributionControlElementType
    {

        #region Common Members
        #region Attributes
        private IfcSensorTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of sensor element type from which the type required may be set by selection.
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
