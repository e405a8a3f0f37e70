namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssignsToGroup defines the relationship where a set of objects is aggregated to the same group. The group could be a system that consists of objects, a work breakdown structure (WBS) that consists of a set of work activities, a position that acts as a collection of IfcConstructionReources, etc. All related objects are part of the group of similar type and composition. Note that the group, when viewed as a whole, is not required to have the same object type as its contained objects. For example, an Electrical Outlet System may be composed of objects such as separate pieces of electrical conduit.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssignsToGroup : IfcRelAssigns
        {
            /// <summary>
            /// Group to which the related objects are assigned.
            /// </summary>
            private IfcGroup relatingGroup;
            [zkb]
            public IfcGroup RelatingGroup
            {
                get
                {
                    return this.relatingGroup;
                }
                set
                {
                    this.relatingGroup = value;
                }
            }
        }
}
