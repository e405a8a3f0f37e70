using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// IfcArcIndex            /   list
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/ifcarcindex.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcArcIndex4 : IIfcType
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> value;

        /// <summary>
        /// Value of IfcArcIndex.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcgeometryresource/lexical/ifcarcindex.htm'].
        /// </remarks>
        [TypeReference(TargetType=typeof (ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveInteger4> Value
        {
            get
            {
                var result = this.value;
                return result;
            }
            set
            {
                this.value = value;
            }
        }
		
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Types
