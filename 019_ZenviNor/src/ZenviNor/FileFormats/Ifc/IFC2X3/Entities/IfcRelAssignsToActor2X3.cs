using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// The IfcRelAssignsToActor objectifies the relationship that is used to assign objects to an actor.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssignsToActor is defined as a subtype of <see langword="IfcRelAssigns"/>.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssignsToActor2X3 : IfcRelAssigns2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcActor2X3 relatingActor;
        /// <summary>
        /// Returns RelatingActor
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcActor2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcActor2X3 RelatingActor
        {
            get
            {
                return relatingActor; 
            }
            set
            {
                relatingActor = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcActorRole2X3 actingRole;
        /// <summary>
        /// Returns ActingRole
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcActorRole2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcActorRole2X3 ActingRole
        {
            get
            {
                return actingRole; 
            }
            set
            {
                actingRole = value; 
            }
        }
    }
    /* IfcRelAssignsToActor */
}
