using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// IfcBoolean            /   boolean
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcboolean.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcBoolean4 : IIfcType
    {
        private bool value;

        /// <summary>
        /// Value of IfcBoolean.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcboolean.htm'].
        /// </remarks>
        public bool Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
		
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Types
