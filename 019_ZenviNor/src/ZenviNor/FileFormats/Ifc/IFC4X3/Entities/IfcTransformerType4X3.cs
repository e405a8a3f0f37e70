using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTransformerType4X3 : IfcEnergyConversionDeviceType4X3   
    {
        private IfcTransformerTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// &lt;p&gt;Provides the identification of a predefined set of transformer types.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcTransformerTypeEnum4X3? PredefinedType
        {
            get
            {
                return   predefinedType;
            }
            
            set
            {
                predefinedType = value;
            }
        }
    }
}
