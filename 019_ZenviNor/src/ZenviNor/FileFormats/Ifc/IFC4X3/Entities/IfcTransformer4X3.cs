using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <remarks>
    /// &lt;ul class="rules"&gt;
    /// &lt;li&gt;&lt;span class="rule_prefix"&gt;HR:&lt;/span&gt; &lt;span class="rule_text"&gt;If &lt;code&gt;IfcTransformer.PredefinedType&lt;/code&gt; = USERDEFINED then &lt;code&gt;IfcTransformer.ElementType&lt;/code&gt; shall be assigned&lt;/span&gt;&lt;/li&gt;
    /// &lt;/ul&gt;
    /// </remarks>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTransformer4X3 : IfcEnergyConversionDevice4X3   
    {
        private IfcTransformerTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// &lt;p&gt;Provides the identification of predefined types for a transformer, which may be refined by the user.&lt;/p&gt;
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
