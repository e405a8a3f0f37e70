namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Model;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    
    
    /// <remarks>
    /// HISTORY : New entity in IFC Release 1.5.1.
    /// </remarks>
    /// <definition>
    /// A proxy is an exchange entity that stands for a product that cannot be presently shared by the software applications. The proxy provides a stand-in for the actual data.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProxy : IfcProduct
    {
        
        private System.Nullable<IfcObjectTypeEnum> proxyType;
        
        private IfcLabel tag;

        /// <summary>
        /// Provides the product type from among the standard list of building elements plus GROUP, an element aggregation that is not considered a building element, and various AEC entities that are not considered building elements that include COVERING, an exterior or interior surface covering, and ROOF, a rough hatch roof structural element.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcObjectTypeEnum> ProxyType
        {
            get
            {
                return this.proxyType;
            }
            set
            {
                this.proxyType = value;
            }
        }
        
        [EntityAttribute]
        public IfcLabel Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }
    }
}
