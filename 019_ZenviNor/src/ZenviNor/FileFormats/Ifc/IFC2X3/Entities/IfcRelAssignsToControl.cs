namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssignsToControl defines the relationship where a set of objects is assigned to a control. The control is taskcould be a schedule or construction cost type control scheduling or costing the objects.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssignsToControl : IfcRelAssigns
        {
            /// <summary>
            /// Control to which the object is assigned.
            /// </summary>
            private IfcControl relatingControl;
            [zkb]
            public IfcControl RelatingControl
            {
                get
                {
                    return this.relatingControl;
                }
                set
                {
                    this.relatingControl = value;
                }
            }
        }
}
