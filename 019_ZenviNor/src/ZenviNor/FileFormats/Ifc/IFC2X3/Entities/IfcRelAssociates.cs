namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssociates defines the general association between an external resource and one or many IFC objects. Its subtypes are: IfcRelAssociatesApproval, IfcRelAssociatesAppliedValue, IfcRelAssociatesConstraint, IfcRelAssociatesDocument, IfcRelAssociatesMaterial, and IfcRelAssociatesLibrary.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcRelAssociates : IfcRelationship
        {
            /// <summary>
            /// Objects which are related to some external resource and hence can be associated with information.
            /// </summary>
            private IfcCollection<IfcRoot> relatedObjects;
            [zkb]
            [yzj(fsyq = typeof(IfcRoot))]
            public IfcCollection<IfcRoot> RelatedObjects
            {
                get
                {
                    return this.relatedObjects;
                }
                set
                {
                    this.relatedObjects = value;
                }
            }
        }
}
