using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// IfcAreaMeasure            /   numeric
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcareameasure.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcAreaMeasure4 : IIfcType
    {
        private double value;

        /// <summary>
        /// Value of IfcAreaMeasure.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcareameasure.htm'].
        /// </remarks>
        public double Value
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
