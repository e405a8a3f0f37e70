using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAudioVisualApplianceType : IfcFlowTerminalType
    {
        #region Attributes

        private IfcAudioVisualApplianceTypeEnum? predefinedType;
            #endregion


        #region IfcAudioVisualApplianceType

        /// <summary>
        /// Corresponds to IFC attribute PredefinedType
        /// </summary>
        [IfcAttribute]
        public IfcAudioVisualApplianceTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }

        #endregion
    }

}
