using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An audio visual appliance is an output device that produces signals for audio or visual reception.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAudioVisualAppliance4X3 : IfcFlowTerminal4X3
    {
        #region Fields
        
        private IfcAudioVisualApplianceTypeEnum4X3? _predefinedType;
        #endregion
        #region Properties
        
        /// <summary>
        /// Identifies the predefined types of a audio visual appliance element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public IfcAudioVisualApplianceTypeEnum4X3? PredefinedType
        {
            get
            {
                return this._predefinedType;
            }
            set
            {
                this._predefinedType = value;
            }
        }
        #endregion
    }
}
