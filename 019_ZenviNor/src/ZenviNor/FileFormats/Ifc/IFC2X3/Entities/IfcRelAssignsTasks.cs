namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssignsTasks defines the relationship where a set of objects is assigned to a task acted upon by the objects. This relationship is an actual occurrence, and therefore it may not have an actor role that defines how it is assigned.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssignsTasks : IfcRelAssignsToControl
        {
            /// <summary>
            /// The schedule for which time the related objects are assigned to the control.
            /// </summary>
            private IfcScheduleTimeControl timeForTask;
            [zkb]
            public IfcScheduleTimeControl TimeForTask
            {
                get
                {
                    return this.timeForTask;
                }
                set
                {
                    this.timeForTask = value;
                }
            }
        }
}
