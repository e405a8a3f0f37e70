using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// &lt;p&gt;An &lt;code&gt;IfcTrackElement&lt;/code&gt; is a major construction element in a railway track.&lt;/p&gt;
    /// </summary>
    /// <remarks>
    /// &lt;ul class="rules"&gt;
    /// &lt;li&gt;&lt;span class="rule_prefix"&gt;HR:&lt;/span&gt; &lt;span class="rule_text"&gt;If &lt;code&gt;IfcTrackElement.PredefinedType&lt;/code&gt; = USERDEFINED then &lt;code&gt;IfcTrackElement.ElementType&lt;/code&gt; shall be assigned&lt;/span&gt;&lt;/li&gt;
    /// &lt;/ul&gt;
    /// </remarks>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTrackElement4X3 : IfcBuiltElement4X3   
    {
        private IfcTrackElementTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// &lt;p&gt;Identifies the predefined types of a track element from which the type required may be set by the user.&lt;/p&gt;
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
