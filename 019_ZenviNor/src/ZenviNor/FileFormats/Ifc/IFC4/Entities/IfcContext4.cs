using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcContext4: IfcObjectDefinition4
    {
        /// <summary>
        /// Type of the context.
        /// </summary>
        private IfcLabel4 objectType;

        /// <summary>
        /// Long name of the context.
        /// </summary>
        private IfcLabel4 longName;

        /// <summary>
        /// The phase of the project life cycle for which the context is valid, e.g. design, construction, or maintenance.
        /// </summary>
        private IfcLabel4 phase;

        /// <summary>
        /// Multiple representation contexts for each project context.
        /// </summary>
        private IfcCollection<IfcRepresentationContext4> representationContexts;

        /// <summary>
        /// Common unit standard for all model data associated with this project.
        /// </summary>
        private IfcUnitAssignment4 unitsInContext;

        [EntityAttributeAttribute]
        public IfcLabel4 ObjectType { get => objectType; set { objectType = value;} }

        [EntityAttributeAttribute]
        public IfcLabel4 LongName { get => longName; set { longName = value;} }

        [EntityAttributeAttribute]
        public IfcLabel4 Phase { get => phase; set { phase = value;} }

        [EntityAttributeAttribute, TypeReference(TargetType = typeof(IfcRepresentationContext4))]
        public IfcCollection<IfcRepresentationContext4> RepresentationContexts { get => representationContexts; set { representationContexts = value;} }

        [EntityAttributeAttribute]
        public IfcUnitAssignment4 UnitsInContext { get => unitsInContext; set { unitsInContext = value;} }

        /// <summary>
        /// Checks whether the property definition relationship relates this context.
        /// </summary>
        private bool IsDefinedByProperties(IfcRelDefinesByProperties4 relationship)
        {
            {
                if (relationship.RelatedObjects != null)
                    return relationship.RelatedObjects.Contains(this);
            }
            return false;
        }

        /// <summary>
        /// Checks whether this context is the relating context of the declaration relationship.
        /// </summary>
        private bool IsDeclaringContext(IfcRelDeclares4 relationship)
        {
            {
                if ((object)relationship.RelatingContext != null)
                    return relationship.RelatingContext.Equals(this);
            }
            return false;
        }
    }
}
