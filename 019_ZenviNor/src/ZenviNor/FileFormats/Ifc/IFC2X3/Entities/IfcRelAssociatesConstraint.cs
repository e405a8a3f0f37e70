namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: An IfcRelAssociatesConstraint associates instances of type IfcConstraint with related objects, the objects that are constrained, or otherwise associated with a constraint. The constraint is associated to either a single IfcRoot entity, or a set of IfcRoot entities.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociatesConstraint : IfcRelAssociates
        {
            /// <summary>
            /// Forward pointer to the original context in which this constraint is applicable.
            /// </summary>
            private IfcLabel intent;
            /// <summary>
            /// Reference to the entity that is used for constraint.
            /// </summary>
            private IfcConstraint relatingConstraint;
            [zkb]
            public IfcLabel Intent
            {
                get
                {
                    return this.intent;
                }
                set
                {
                    this.intent = value;
                }
            }
            [zkb]
            public IfcConstraint RelatingConstraint
            {
                get
                {
                    return this.relatingConstraint;
                }
                set
                {
                    this.relatingConstraint = value;
                }
            }
        }
}
