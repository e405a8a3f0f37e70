using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// IfcCompoundPlaneAngleMeasure            /   list
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifccompoundplaneanglemeasure.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcCompoundPlaneAngleMeasure4 : IIfcType
    {
        private IfcCollection<long> value;

        /// <summary>
        /// Value of IfcCompoundPlaneAngleMeasure.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcmeasureresource/lexical/ifccompoundplaneanglemeasure.htm'].
        /// </remarks>
        [TypeReference(TargetType=typeof (long))]
        public IfcCollection<long> Value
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
