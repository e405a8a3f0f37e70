using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// An IfcZone provides the space for grouping IfcSpaces into zones according to common characteristics or assigned functions. Zone reports can be created for review regarding size and special provisions.
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifczone.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcZone4 : IfcSystem4
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 longName;

        /// <summary>
        /// Attribute LongName, text that provides the name of the Zone or of the Zone group by which it is known.
        /// </summary>
        /// <remarks>
        /// This is additional to the attribute Name, and might be used to include a longer name.
        /// </remarks>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifczone.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 LongName
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 result = this.longName;
                return result;
            }
            set
            {
                longName = value;
            }
        }
		
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
