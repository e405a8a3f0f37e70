namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Model;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    
    
    /// <remarks>
    /// HISTORY : Introduced in IFC2x4.
    /// </remarks>
    /// <definition>
    /// A property set template defines a general class for property sets (informal grouping of individual properties assigned to objects) and 
    /// allows property sets to be dynamically assigned to instances of objects. A property set can be assigned to more than 
    /// one object, thereby providing a mechanism for establishing standard sets of properties and their data types. A property set provides a way for extending the data known about an object without needing to change the entity definition of it.
    /// Property sets can be assigned to all subtypes of IfcRoot directly, or to instances of IfcTypeObject through a reference (by IfcRelDefinesByType). 
    /// Property sets assigned to type objects are then inherited by the occurrences through the rule that occurrences assume properties from 
    /// the type if no override on occurrence level is used (that is by the IfcRelAssociatesProfileProperties 
    /// relationship). See IfcProperty for a full explanation.  
    /// A referenced IfcPropertySetTemplate is only used, if IfcPropertySet.TemplateType is not omitted.
    /// Note that IfcProperty has two subtypes, a single value and an enumerated property, all of those inherit the attributes Template from IfcProperty, 
    /// all properties that are part of the same property set 
    /// template have the same IfcPropertyTemplate assigned, thus all elements of IfcPropertySetDefinition.HasProperties refer to the same 
    /// IfcProperty.Template (which is refering back to the IfcPropertySetTemplate).
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertySetTemplate : IfcPropertyTemplateDefinition
    {
        
        private System.Nullable<IfcPropertySetTemplateTypeEnum> templateType;
        
        private IfcIdentifier applicableEntity;
        
        private IfcCollection<IfcPropertyTemplate> hasPropertyTemplates;

        /// <summary>
        /// Defines the type of the property set, see IfcPropertySetTemplateTypeEnum; Individual IfcProperty agregated within this property set shall be of same type (PSET_TYPEDRIVENONLY) or exactly one of the type (PSET_TYPEDRIVENOVERRIDE) or shall be an enumerated property in case of PSET_OCCURRENCEDRIVEN.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcPropertySetTemplateTypeEnum> TemplateType
        {
            get
            {
                return this.templateType;
            }
            set
            {
                this.templateType = value;
            }
        }
        
        /// <summary>
        /// Identifies the products and processes for whose occurrences or type objects this property set template has been designed for. It applies to occurrences in case of type driven property sets (PSET_TYPEDRIVENONLY, PSET_TYPEDRIVENOVERRIDE), or to type objects in case of occurrence driven property sets (PSET_OCCURRENCEDRIVEN). The IfcEntityName do need to match, and the implicit EXPRESS WHERE rule tPropertySetTemplate.WR12maximumone shall check for that. The IfcEntityName can be a particular subtype of that entity. 
        /// </summary>
        /// <remarks>
        /// ApplicableEntity: Should be just the pure subtype with no PREDEFINED TYPE be asserted as subtype, like IfcWallType, and not IfcWallType[.ELEMENTEDWALL]; the entity with the respective PredefinedType can be asserted alternatively.
        /// </remarks>
        [EntityAttribute]
        public IfcIdentifier ApplicableEntity
        {
            get
            {
                return this.applicableEntity;
            }
            set
            {
                this.applicableEntity = value;
            }
        }
        
        /// <summary>
        /// Relationship to the IfcPropertyTemplates that define the properties given by this property set template. 
        /// </summary>
        [EntityAttribute()]
        [CollectionItemType(ItemType=typeof(IfcPropertyTemplate))]
        public IfcCollection<IfcPropertyTemplate> HasPropertyTemplates
        {
            get
            {
                return this.hasPropertyTemplates;
            }
            set
            {
                this.hasPropertyTemplates = value;
            }
        }

        /// <summary>
        /// Returns true if the relation's relating template is this template.
        /// </summary>
        /// <param name="relation">Relation to check</param>
        /// <returns>True when the relation refers to this template</returns>
        private bool IsRelatedTemplate(IfcRelDefinesByTemplate relation)
        {
            return ((relation.RelatingTemplate != null) 
                        && relation.RelatingTemplate.Equals(this));
        }
    }
}
