namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    /// <summary>
    /// Entity class IfcConstraintClassificationRelationship2X3
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcConstraintClassificationRelationship2X3 : IfcEntityBase
    {
        private IfcConstraint2X3 classifiedConstraint;
        private IfcCollection<IfcClassificationNotationSelect2X3> relatedClassifications;

        /// <summary>
        /// The attribute class ClassifiedConstraint
        /// </summary>
        [EntityAttribute]
        public IfcConstraint2X3 ClassifiedConstraint
        {
            get
            {
                return classifiedConstraint;
            }
            set
            {
                classifiedConstraint = value;
            }
        }

        /// <summary>
        /// The attribute class RelatedClassifications
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcClassificationNotationSelect2X3))]
        public IfcCollection<IfcClassificationNotationSelect2X3> RelatedClassifications
        {
            get
            {
                return relatedClassifications;
            }
            set
            {
                relatedClassifications = value;
            }
        }
    }
}
