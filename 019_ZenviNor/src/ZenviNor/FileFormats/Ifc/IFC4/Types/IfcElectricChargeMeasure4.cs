using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// IfcElectricChargeMeasure            /   numeric
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcelectricchargemeasure.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcElectricChargeMeasure4 : IIfcType
    {
        private double value;

        /// <summary>
        /// Value of IfcElectricChargeMeasure.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifcelectricchargemeasure.htm'].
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
