using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// &lt;p&gt;An &lt;code&gt;IfcTrackElementType&lt;/code&gt; is used to define a track element type.&lt;/p&gt;
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTrackElementType4X3 : IfcBuiltElementType4X3   
    {
        private IfcTrackElementTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// &lt;p&gt;Identifies the predefined types for an track element from which the type required may be set from the enumeration.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcTrackElementTypeEnum4X3? PredefinedType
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
