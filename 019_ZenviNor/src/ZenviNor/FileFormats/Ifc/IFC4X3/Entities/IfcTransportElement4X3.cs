using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <remarks>
    /// &lt;ul class="rules"&gt;
    /// &lt;li&gt;&lt;span class="rule_prefix"&gt;HR:&lt;/span&gt; &lt;span class="rule_text"&gt;If &lt;code&gt;IfcTransportElement.PredefinedType = USERDEFINED&lt;/code&gt; then &lt;code&gt;IfcTransportElement.ElementType&lt;/code&gt; shall be assigned&lt;/span&gt;&lt;/li&gt;
    /// &lt;/ul&gt;
    /// </remarks>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTransportElement4X3 : IfcTransportationDevice4X3   
    {
        private IfcTransportElementTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// &lt;p&gt;Identifies the predefined types for an transportation device element.&lt;/p&gt;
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
