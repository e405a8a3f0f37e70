using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcRelAssociatesConstraint defines the association (assignment) of constraints to any associated object, which is a subtype of IfcRoot.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssociatesConstraint is defined as a subtype of <see langword="IfcRelAssociates"/>.</para>
    /// <para>The Intent provides information for what the constraint is to be used.</para>
    /// <para>The constraint type used in the association.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssociatesConstraint2X3 : IfcRelAssociates2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 intent;
        /// <summary>
        /// Returns Intent
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Intent
        {
            get
            {
                return intent; 
            }
            set
            {
                intent = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConstraint2X3 relatingConstraint;
        /// <summary>
        /// Returns RelatingConstraint
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConstraint2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConstraint2X3 RelatingConstraint
        {
            get
            {
                return relatingConstraint; 
            }
            set
            {
                relatingConstraint = value; 
            }
        }
    }
    /* IfcRelAssociatesConstraint */
}
