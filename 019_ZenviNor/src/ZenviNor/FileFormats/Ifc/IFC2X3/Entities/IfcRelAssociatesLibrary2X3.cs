using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcRelAssociatesLibrary objectify the assignment of library information to an object.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssociatesLibrary is defined as a subtype of <see langword="IfcRelAssociates"/>.</para>
    /// <para>The relationship table for the association to a library or library reference.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssociatesLibrary2X3 : IfcRelAssociates2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLibrarySelect2X3 relatingLibrary;
        /// <summary>
        /// Returns RelatingLibrary
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLibrarySelect2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLibrarySelect2X3 RelatingLibrary
        {
            get
            {
                return relatingLibrary; 
            }
            set
            {
                relatingLibrary = value; 
            }
        }
    }
    /* IfcRelAssociatesLibrary */
}
