using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcRelAssociatesApproval objectify the assignment of approval information with the associated object instances.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssociatesApproval is defined as a subtype of <see langword="IfcRelAssociates"/>.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssociatesApproval2X3 : IfcRelAssociates2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcApproval2X3 relatingApproval;
        /// <summary>
        /// Returns RelatingApproval
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcApproval2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcApproval2X3 RelatingApproval
        {
            get
            {
                return relatingApproval; 
            }
            set
            {
                relatingApproval = value; 
            }
        }
    }
    /* IfcRelAssociatesApproval */
}
