using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAudioVisualAppliance : IfcFlowTerminal
    {
        #region Attributes

        private IfcAudioVisualApplianceTypeEnum? predefinedType;
            #endregion


        #region IfcAudioVisualAppliance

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
