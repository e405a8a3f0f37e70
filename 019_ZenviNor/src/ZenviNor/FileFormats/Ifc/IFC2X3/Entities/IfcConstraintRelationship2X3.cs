namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    /// <summary>
    /// Entity class IfcConstraintRelationship2X3
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcConstraintRelationship2X3 : IfcEntityBase
    {
        private IfcLabel2X3 name;
        private IfcText2X3 description;
        private IfcConstraint2X3 relatingConstraint;
        private IfcCollection<IfcConstraint2X3> relatedConstraints;

        /// <summary>
        /// The attribute class Name
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// The attribute class Description
        /// </summary>
        [EntityAttribute]
        public IfcText2X3 Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// The attribute class RelatingConstraint
        /// </summary>
        [EntityAttribute]
        public IfcConstraint2X3 RelatingConstraint
        {
            get
            {
                return relatingConstraint;
            }
            set
            {
                relatingConstraint = value;
            }
        }

        /// <summary>
        /// The attribute class RelatedConstraints
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcConstraint2X3))]
        public IfcCollection<IfcConstraint2X3> RelatedConstraints
        {
            get
            {
                return relatedConstraints;
            }
            set
            {
                relatedConstraints = value;
            }
        }
    }
}
