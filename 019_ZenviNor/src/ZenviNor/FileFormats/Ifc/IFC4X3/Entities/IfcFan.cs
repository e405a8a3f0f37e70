using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <see cref="IfcFan"/> is a hvac flow moving device which is used to move air within the air distribution system.
    /// The geometry of the fan will be defined in accordance with the fitting placement method selected for this class.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFan : IfcFlowMovingDevice
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcFanTypeEnum? predefinedType;

        /// <summary>
        /// Identifies the predefined types of a fan element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public IfcFanTypeEnum? PredefinedType { get => predefinedType; set => predefinedType = value; }

        #endregion
    }
}
