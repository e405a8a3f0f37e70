using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTransportElementType4X3 : IfcTransportationDeviceType4X3   
    {
        private IfcTransportElementTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// &lt;p&gt;Identifies the predefined types for an transport element.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcTransportElementTypeEnum4X3? PredefinedType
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
