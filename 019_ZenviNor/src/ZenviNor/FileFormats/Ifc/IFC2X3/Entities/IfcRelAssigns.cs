namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: The IfcRelAssigns defines the general relationship where a set of objects (typically products or processes) are related to a particular object ("RelatingObject"). IfcRelAssigns is an abstract entity. Its non-abstract subtypes are IfcRelAssignsToActor, IfcRelAssignToControl, IfcRelAssignsToGroup, IfcRelAssignsingToGroupByFactor, IfcRelAssignsToProcess, IfcRelAssignsToProduct and IfcRelAssignsToResource.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public abstract class IfcRelAssigns : IfcRelationship
        {
            /// <summary>
            /// Objects which are related to a particular object, e.g. actor, control, group, process, product, or resource.
            /// </summary>
            private IfcCollection<IfcObjectDefinition> relatedObjects;
            /// <summary>
            /// If required, the IfcObjectTypeEnum can be used to identify the type of the objects in the RelatedObjects list. Its primary use is for representing select values (as in RelatedObjectsType == ACTOR).
            /// </summary>
            private IfcObjectTypeEnum? relatedObjectsType;
            [zkb]
            [yzj(fsyq = typeof(IfcObjectDefinition))]
            public IfcCollection<IfcObjectDefinition> RelatedObjects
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
            /// <summary>
            /// If required, the IfcObjectTypeEnum can be used to identify the type of the objects in the RelatedObjects list. Its primary use is for representing select values (as in RelatedObjectsType == ACTOR).
            /// </summary>
            [zkb]
            public IfcObjectTypeEnum? RelatedObjectsType
            {
                get
                {
                    return this.relatedObjectsType;
                }
                set
                {
                    this.relatedObjectsType = value;
                }
            }
        }
}
