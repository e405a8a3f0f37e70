using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// The IfcRelAssignsToResource objectifies the relationship that is used to assign objects to a resource.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssignsToResource is defined as a subtype of IfcRelAssigns.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssignsToResource2X3 : IfcRelAssigns2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcResource2X3 relatingResource;
        /// <summary>
        /// Returns RelatingResource
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcResource2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcResource2X3 RelatingResource
        {
            get
            {
                return relatingResource; 
            }
            set
            {
                relatingResource = value; 
            }
        }
    }
    /* IfcRelAssignsToResource */
}
