using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// The <em>IfcRelAssignsTasks</em> defines the assignment of the scheduling information (<em>IfcScheduleTimeControl</em>) to an <em>IfcTask</em>.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssignsTasks is defined as a subtype of <see langword="IfcRelAssignsToControl"/>.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssignsTasks2X3 : IfcRelAssignsToControl2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcScheduleTimeControl2X3 timeForTask;
        /// <summary>
        /// Returns TimeForTask
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcScheduleTimeControl2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcScheduleTimeControl2X3 TimeForTask
        {
            get
            {
                return timeForTask; 
            }
            set
            {
                timeForTask = value; 
            }
        }
    }
    /* IfcRelAssignsTasks */
}
