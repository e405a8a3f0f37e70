namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssignsToActor defines the relationship where actors perform an action or play a role. These can be defined in terms of an Organization resource or a Person resource, where a Person would be referenced via the PersonAndOrganization entity.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssignsToActor : IfcRelAssigns
        {
            /// <summary>
            /// Actor that is assigned to the related objects.
            /// </summary>
            private IfcActor relatingActor;
            /// <summary>
            /// The role the actor will play with respect to the objects, for example as a manufacturer, supplier or installer.
            /// </summary>
            private IfcActorRole actingRole;
            [zkb]
            public IfcActor RelatingActor
            {
                get
                {
                    return this.relatingActor;
                }
                set
                {
                    this.relatingActor = value;
                }
            }
            [zkb]
            public IfcActorRole ActingRole
            {
                get
                {
                    return this.actingRole;
                }
                set
                {
                    this.actingRole = value;
                }
            }
        }
}
