using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// IfcBoxAlignment            /   text
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcboxalignment.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcBoxAlignment4 : IIfcType
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 value;

        /// <summary>
        /// Value of IfcBoxAlignment.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcboxalignment.htm'].
        /// </remarks>
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Value
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 result = this.value;
                return result;
            }
            set
            {
                this.value = value;
            }
        }
		
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Types
