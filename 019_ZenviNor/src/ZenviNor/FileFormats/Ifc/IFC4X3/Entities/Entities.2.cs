namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConnectionPointGeometry : IfcConnectionGeometry
    {
        
        private IfcPointOrVertexPoint pointOnRelatingElement;
        
        private IfcPointOrVertexPoint pointOnRelatedElement;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcPointOrVertexPoint PointOnRelatingElement
        {
            get
            {
                return this.pointOnRelatingElement;
            }
            set
            {
                this.pointOnRelatingElement = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcPointOrVertexPoint PointOnRelatedElement
        {
            get
            {
                return this.pointOnRelatedElement;
            }
            set
            {
                this.pointOnRelatedElement = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
    {
        
        private IfcSurfaceOrFaceSurface surfaceOnRelatingElement;
        
        private IfcSurfaceOrFaceSurface surfaceOnRelatedElement;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcSurfaceOrFaceSurface SurfaceOnRelatingElement
        {
            get
            {
                return this.surfaceOnRelatingElement;
            }
            set
            {
                this.surfaceOnRelatingElement = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcSurfaceOrFaceSurface SurfaceOnRelatedElement
        {
            get
            {
                return this.surfaceOnRelatedElement;
            }
            set
            {
                this.surfaceOnRelatedElement = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConnectionVolumeGeometry : IfcConnectionGeometry
    {
        
        private IfcSolidOrShell volumeOnRelatingElement;
        
        private IfcSolidOrShell volumeOnRelatedElement;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcSolidOrShell VolumeOnRelatingElement
        {
            get
            {
                return this.volumeOnRelatingElement;
            }
            set
            {
                this.volumeOnRelatingElement = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcSolidOrShell VolumeOnRelatedElement
        {
            get
            {
                return this.volumeOnRelatedElement;
            }
            set
            {
                this.volumeOnRelatedElement = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcConstraint : IfcEntityBase
    {
        
        private IfcLabel name;
        
        private IfcText description;
        
        private IfcConstraintEnum? constraintGrade;
        
        private IfcLabel constraintSource;
        
        private IfcActorSelect creatingActor;
        
        private IfcDateTime creationTime;
        
        private IfcLabel userDefinedGrade;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcLabel Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcText Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcConstraintEnum? ConstraintGrade
        {
            get
            {
                return this.constraintGrade;
            }
            set
            {
                this.constraintGrade = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcLabel ConstraintSource
        {
            get
            {
                return this.constraintSource;
            }
            set
            {
                this.constraintSource = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcActorSelect CreatingActor
        {
            get
            {
                return this.creatingActor;
            }
            set
            {
                this.creatingActor = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcDateTime CreationTime
        {
            get
            {
                return this.creationTime;
            }
            set
            {
                this.creationTime = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcLabel UserDefinedGrade
        {
            get
            {
                return this.userDefinedGrade;
            }
            set
            {
                this.userDefinedGrade = value;
            }
        }
        #endregion
        
        #region Inverse Attributes
        /// <summary>
        /// HasExternalReferences inverse relationship derived from IfcExternalReferenceRelationship.
        /// </summary>
        private bool IsExternalReferenceOf(IfcExternalReferenceRelationship relationship)
        {
            if ((relationship.RelatedResourceObjects != null))
            {
                return relationship.RelatedResourceObjects.Select<object>(new IfcSelect<IfcResourceObjectSelect, object>(item => item.Value)).Contains(this);
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// PropertiesForConstraint inverse relationship derived from IfcResourceConstraintRelationship.
        /// </summary>
        private bool IsConstraintOf(IfcResourceConstraintRelationship relationship)
        {
            if ((relationship.RelatingConstraint != null))
            {
                return relationship.RelatingConstraint.Equals(this);
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionEquipmentResource : IfcConstructionResource
    {
        
        private IfcConstructionEquipmentResourceTypeEnum? predefinedType;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcConstructionEquipmentResourceTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionEquipmentResourceType : IfcConstructionResourceType
    {
        
        private IfcConstructionEquipmentResourceTypeEnum? predefinedType;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcConstructionEquipmentResourceTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionMaterialResource : IfcConstructionResource
    {
        
        private IfcConstructionMaterialResourceTypeEnum? predefinedType;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcConstructionMaterialResourceTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionMaterialResourceType : IfcConstructionResourceType
    {
        
        private IfcConstructionMaterialResourceTypeEnum? predefinedType;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcConstructionMaterialResourceTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionProductResource : IfcConstructionResource
    {
        
        private IfcConstructionProductResourceTypeEnum? predefinedType;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcConstructionProductResourceTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionProductResourceType : IfcConstructionResourceType
    {
        
        private IfcConstructionProductResourceTypeEnum? predefinedType;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcConstructionProductResourceTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcConstructionResource : IfcResource
    {
        
        private IfcResourceTime usage;
        
        private IfcCollection<IfcAppliedValue> baseCosts;
        
        private IfcPhysicalQuantity baseQuantity;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcResourceTime Usage
        {
            get
            {
                return this.usage;
            }
            set
            {
                this.usage = value;
            }
        }
        
        [IfcExplicitAttribute]
        [IfcItemTypeAttribute(ItemType = typeof(IfcAppliedValue))]
        public IfcCollection<IfcAppliedValue> BaseCosts
        {
            get
            {
                return this.baseCosts;
            }
            set
            {
                this.baseCosts = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcPhysicalQuantity BaseQuantity
        {
            get
            {
                return this.baseQuantity;
            }
            set
            {
                this.baseQuantity = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcConstructionResourceType : IfcTypeResource
    {
        
        private IfcCollection<IfcAppliedValue> baseCosts;
        
        private IfcPhysicalQuantity baseQuantity;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        [IfcItemTypeAttribute(ItemType = typeof(IfcAppliedValue))]
        public IfcCollection<IfcAppliedValue> BaseCosts
        {
            get
            {
                return this.baseCosts;
            }
            set
            {
                this.baseCosts = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcPhysicalQuantity BaseQuantity
        {
            get
            {
                return this.baseQuantity;
            }
            set
            {
                this.baseQuantity = value;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcContext : IfcObjectDefinition
    {
        
        private IfcLabel objectType;
        
        private IfcLabel longName;
        
        private IfcLabel phase;
        
        private IfcCollection<IfcRepresentationContext> representationContexts;
        
        private IfcUnitAssignment unitsInContext;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcLabel ObjectType
        {
            get
            {
                return this.objectType;
            }
            set
            {
                this.objectType = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcLabel LongName
        {
            get
            {
                return this.longName;
            }
            set
            {
                this.longName = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcLabel Phase
        {
            get
            {
                return this.phase;
            }
            set
            {
                this.phase = value;
            }
        }
        
        [IfcExplicitAttribute]
        [IfcItemTypeAttribute(ItemType = typeof(IfcRepresentationContext))]
        public IfcCollection<IfcRepresentationContext> RepresentationContexts
        {
            get
            {
                return this.representationContexts;
            }
            set
            {
                this.representationContexts = value;
            }
        }
        
        [IfcExplicitAttribute]
        public IfcUnitAssignment UnitsInContext
        {
            get
            {
                return this.unitsInContext;
            }
            set
            {
                this.unitsInContext = value;
            }
        }
        #endregion
        
        #region Inverse Attributes
        /// <summary>
        /// IsDefinedBy inverse relationship derived from IfcRelDefinesByProperties.
        /// </summary>
        private bool IsDefinedByRelationship(IfcRelDefinesByProperties relationship)
        {
            if ((relationship.RelatedObjects != null))
            {
                return relationship.RelatedObjects.Contains(this);
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Declares inverse relationship derived from IfcRelDeclares.
        /// </summary>
        private bool IsDeclaringContextOf(IfcRelDeclares relationship)
        {
            if ((relationship.RelatingContext != null))
            {
                return relationship.RelatingContext.Equals(this);
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcContextDependentUnit : IfcNamedUnit
    {
        
        private IfcLabel name;
        
        #region Explicit Attributes
        [IfcExplicitAttribute]
        public IfcLabel Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        #endregion
        
        #region Inverse Attributes
        /// <summary>
        /// HasExternalReferences inverse relationship derived from IfcExternalReferenceRelationship.
        /// </summary>
        private bool IsExternalReferenceOf(IfcExternalReferenceRelationship relationship)
        {
            if ((relationship.RelatedResourceObjects != null))
            {
                return relationship.RelatedResourceObjects.Select<object>(new IfcSelect<IfcResourceObjectSelect, object>(item => item.Value)).Contains(this);
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
