#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    
    /// <summary>
    /// <para>IfcMaterialProperties defines a set of material properties to be used as the property values are pertaining for a certain material or material profile.</para>
    /// </summary>
    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmaterialproperties.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialProperties4X3 : IfcExtendedProperties4X3
    {
        /// <summary>IfcMaterialDefinition The material definition for which the properties may be valid.</summary>
        private IfcMaterialDefinition4X3 material;
        
        /// <summary>
        /// The material definition for which the properties may be valid.
        /// </summary>
        [EntityAttribute]
        public IfcMaterialDefinition4X3 Material
        {
            get
            {
                // The material definition is returned as stored. It can be any material definition
                // subtype, such as a single material or a profile set, because the field type is
                // the common base.
                return this.material;
            }
            set
            {
                // Stored by reference without checks. Null leaves these properties unattached to
                // any material definition.
                this.material = value;
            }
        }
    }

    /// <summary>
    /// <para>IfcMaterialRelationship relates two materials in a composition with each other. The structure of information associated with the definition of this entity is based on common model changes (e.g. an interface handling the assembly of construction products).</para>
    /// </summary>
    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmaterialrelationship.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialRelationship4X3 : IfcResourceLevelRelationship4X3
    {
        /// <summary>IfcMaterial The relating material.</summary>
        private IfcMaterial4X3 relatingMaterial;
        
        /// <summary>IfcMaterial The related materials list (assigned to material concept, my has multiple associations).</summary>
        private IfcCollection<IfcMaterial4X3> relatedMaterials;
        
        /// <summary>IfcLabel An optional value to express that the relating material is a fraction of the related materials (for instance concrete with a fraction of recycled steel).</summary>
        private IfcLabel4X3 materialExpression;
        
        /// <summary>
        /// The relating material.
        /// </summary>
        [EntityAttribute]
        public IfcMaterial4X3 RelatingMaterial
        {
            get
            {
                // Returns the single relating material on the one side of the relationship.
                return this.relatingMaterial;
            }
            set
            {
                // The material is stored as given. No check prevents it from also appearing in
                // RelatedMaterials.
                this.relatingMaterial = value;
            }
        }
        
        /// <summary>
        /// The related materials list (assigned to material concept, my has multiple associations).
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcMaterial4X3))]
        public IfcCollection<IfcMaterial4X3> RelatedMaterials
        {
            get
            {
                // The list object itself is returned, not a copy. Edits through it change the
                // relationship's related side directly.
                return this.relatedMaterials;
            }
            set
            {
                // The collection reference is kept as passed, so the caller and this relationship
                // share one list. Nothing here checks for duplicates, emptiness or null.
                this.relatedMaterials = value;
            }
        }
        
        /// <summary>
        /// An optional value to express that the relating material is a fraction of the related materials (for instance concrete with a fraction of recycled steel).
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 MaterialExpression
        {
            get
            {
                // The expression label is optional and returned unchanged. Null means no fraction
                // or composition wording was given.
                return this.materialExpression;
            }
            set
            {
                // Stored as given. The label is free text, so no format is parsed or enforced
                // here.
                this.materialExpression = value;
            }
        }
    }

    /// <summary>
    /// Abstract base for material usage definitions such as IfcMaterialProfileSetUsage4X3. It holds
    /// no attributes of its own, only the lookup helper below.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcMaterialUsageDefinition4X3 : IfcEntityBase
    {
        /// <summary>
        /// Determines whether the given material association has this usage definition as its relating material.
        /// </summary>
        private bool IsRelatingMaterialOf(
                IfcRelAssociatesMaterial4X3 association)
        {
            // The null check comes first so that an association without a relating material yields
            // false instead of throwing. Equality is decided by Equals on the association's
            // material, with this usage as the argument.
            return association.RelatingMaterial != null && association.RelatingMaterial.Equals(this);
        }
    }

    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmeasurewithunit.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMeasureWithUnit4X3 : IfcEntityBase
    {
        /// <summary>IfcValue The value component of the IfcMeasureWithUnit.</summary>
        private IfcValue4X3 valueComponent;
        
        /// <summary>IfcUnit The unit component of the IfcMeasureWithUnit.</summary>
        private IfcUnit4X3 unitComponent;
        
        /// <summary>
        /// The value component of the IfcMeasureWithUnit.
        /// </summary>
        [EntityAttribute]
        public IfcValue4X3 ValueComponent
        {
            get
            {
                // Returns the value part. It is meaningful only together with UnitComponent, and
                // each part is set on its own.
                return this.valueComponent;
            }
            set
            {
                // The value is stored without checking that it fits the unit. A length value
                // paired with a mass unit is not caught here.
                this.valueComponent = value;
            }
        }
        
        /// <summary>
        /// The unit component of the IfcMeasureWithUnit.
        /// </summary>
        [EntityAttribute]
        public IfcUnit4X3 UnitComponent
        {
            get
            {
                return this.unitComponent;
            }
            set
            {
                // The unit is stored as given. Null leaves the value without a unit.
                this.unitComponent = value;
            }
        }
    }

    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmechanicalfastener.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMechanicalFastener4X3 : IfcElementComponent4X3
    {
        /// <summary>IfcPositiveLengthMeasure The nominal diameter of the mechanical fastener.</summary>
        private IfcPositiveLengthMeasure4X3 nominalDiameter;
        
        /// <summary>IfcPositiveLengthMeasure The nominal length of the mechanical fastener.</summary>
        private IfcPositiveLengthMeasure4X3 nominalLength;
        
        /// <summary>IfcMechanicalFastenerTypeEnum Identifies the predefined types of a mechanical fastener element from which the type required may be set by the user.</summary>
        private IfcMechanicalFastenerTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// The nominal diameter of the mechanical fastener.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 NominalDiameter
        {
            get
            {
                // The diameter is returned as stored. Null means it was not given.
                return this.nominalDiameter;
            }
            set
            {
                // The type name implies a positive length, but this setter enforces nothing. Zero
                // or negative content is not rejected here.
                this.nominalDiameter = value;
            }
        }
        
        /// <summary>
        /// The nominal length of the mechanical fastener.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 NominalLength
        {
            get
            {
                return this.nominalLength;
            }
            set
            {
                // Stored without range checks, and independent of NominalDiameter, so no ratio
                // between the two is kept.
                this.nominalLength = value;
            }
        }
        
        /// <summary>
        /// Identifies the predefined types of a mechanical fastener element from which the type required may be set by the user.
        /// </summary>
        [EntityAttribute]
        public IfcMechanicalFastenerTypeEnum4X3? PredefinedType
        {
            get
            {
                // Nullable enum. Null means no predefined type is set, which is different from any
                // enum member.
                return this.predefinedType;
            }
            set
            {
                // Stored as given. The occurrence's value is kept separately from any type
                // object's PredefinedType, with no consistency check between them.
                this.predefinedType = value;
            }
        }
    }

    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmechanicalfastenertype.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMechanicalFastenerType4X3 : IfcElementComponentType4X3
    {
        /// <summary>IfcMechanicalFastenerType Identifies the predefined types of a mechanical fastener element type from which the type required may be set. In addition to the predefined mechanical fastener types, the mechanical fastener type relates to the IfcElementTypeEnum.USERDEFINED type, which is a local extension of the types available through the IfcMechanicalFastenerTypeEnum.</summary>
        private IfcMechanicalFastenerTypeEnum4X3? predefinedType;
        
        /// <summary>IfcPositiveLengthMeasure The nominal diameter of a mechanical fastener.</summary>
        private IfcPositiveLengthMeasure4X3 nominalDiameter;
        
        /// <summary>IfcPositiveLengthMeasure The nominal length of a mechanical fastener.</summary>
        private IfcPositiveLengthMeasure4X3 nominalLength;
        
        /// <summary>
        /// Identifies the predefined types of a mechanical fastener element type from which the type required may be set. In addition to the predefined mechanical fastener types, the mechanical fastener type relates to the IfcElementTypeEnum.USERDEFINED type, which is a local extension of the types available through the IfcMechanicalFastenerTypeEnum.
        /// </summary>
        [EntityAttribute]
        public IfcMechanicalFastenerTypeEnum4X3? PredefinedType
        {
            get
            {
                // Nullable enum. Null means the type carries no predefined type.
                return this.predefinedType;
            }
            set
            {
                // Stored without validation. A user-defined value is accepted like any other
                // member.
                this.predefinedType = value;
            }
        }
        
        /// <summary>
        /// The nominal diameter of a mechanical fastener.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 NominalDiameter
        {
            get
            {
                return this.nominalDiameter;
            }
            set
            {
                // Stored without range checks. The occurrence class keeps its own diameter field,
                // so the type's value is not copied to occurrences.
                this.nominalDiameter = value;
            }
        }
        
        /// <summary>
        /// The nominal length of a mechanical fastener.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 NominalLength
        {
            get
            {
                return this.nominalLength;
            }
            set
            {
                // Stored as given, separately from the occurrence-level NominalLength.
                this.nominalLength = value;
            }
        }
    }

    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmedicaldevice.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMedicalDevice4X3 : IfcFlowTerminal4X3
    {
        /// <summary>IfcMedicalDeviceTypeEnum Identifies the predefined types of an imposed action element from which the type required may be set by the user.</summary>
        private IfcMedicalDeviceTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// Identifies the predefined types of an imposed action element from which the type required may be set by the user.
        /// </summary>
        [EntityAttribute]
        public IfcMedicalDeviceTypeEnum4X3? PredefinedType
        {
            get
            {
                // Nullable enum. Null means no predefined type is set on this occurrence.
                return this.predefinedType;
            }
            set
            {
                // Stored as given, independent of any IfcMedicalDeviceType4X3 PredefinedType.
                this.predefinedType = value;
            }
        }
    }

    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmedicaldevicetype.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMedicalDeviceType4X3 : IfcFlowTerminalType4X3
    {
        /// <summary>IfcMedicalDeviceTypeEnum Identifies the predefined types of an imposed action element type from which the type required may be set.</summary>
        private IfcMedicalDeviceTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// Identifies the predefined types of an imposed action element type from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public IfcMedicalDeviceTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                // Stored as given. Null means unset.
                this.predefinedType = value;
            }
        }
    }

    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmember.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMember4X3 : IfcBuiltElement4X3
    {
        /// <summary>IfcMemberTypeEnum Identifies the predefined types of a member element from which the type required may be set by the user.</summary>
        private IfcMemberTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// Identifies the predefined types of a member element from which the type required may be set by the user.
        /// </summary>
        [EntityAttribute]
        public IfcMemberTypeEnum4X3? PredefinedType
        {
            get
            {
                // Nullable enum. Null means no predefined type is set on this member.
                return this.predefinedType;
            }
            set
            {
                // Stored without checks, and separately from the type object's value.
                this.predefinedType = value;
            }
        }
    }

    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmembertype.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMemberType4X3 : IfcBuiltElementType4X3
    {
        /// <summary>IfcMemberTypeEnum Identifies the predefined types of a member element type from which the type required may be set.</summary>
        private IfcMemberTypeEnum4X3? predefinedType;
        
        /// <summary>
        /// Identifies the predefined types of a member element type from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public IfcMemberTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                // Stored as given. Null means no predefined type.
                this.predefinedType = value;
            }
        }
    }
}
#pragma warning restore 1591
