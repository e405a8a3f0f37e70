using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// IfcCardinalPointReference            /   numeric
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifccardinalpointreference.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcCardinalPointReference4 : IIfcType
    {
        private long value;

        /// <summary>
        /// Value of IfcCardinalPointReference.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifccardinalpointreference.htm'].
        /// </remarks>
        public long Value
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
