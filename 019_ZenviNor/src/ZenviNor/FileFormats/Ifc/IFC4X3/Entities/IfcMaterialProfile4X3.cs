#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    
    /// <summary>
    /// <para>An IfcMaterialProfile indicates that the IfcMaterial is associated with the IfcProfile (swept area) of the respective element, e.g. a slab or a beam. The direction defaults to the positive Axis2 direction of the IfcProfileDef (i.e. the positive Y direction of the profile). If needed the Priority and / or the Category attribute can also be given.</para><para>NOTE 1    When a new profile is defined based on an old one (e.g. derived), then all attributes of the old profile shall be valid for the new one, namely material priorities within this structure, and if there are none the material category of an association to that old object.</para><para>NOTE 2    A full description about the decision flow and the associativities of profiles and materials towards IfcProfileDef, IfcElement, IfcMaterial, IfcMaterialLayerSetUsage, IfcMaterialProfileSetUsage, IfcMaterialLayerRelationship, IfcMaterialProfileRelationship, is given in IfcMaterialLayerSet</para>
    /// </summary>
    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmaterialprofile.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialProfile4X3 : IfcMaterialDefinition4X3
    {
        /// <summary>IfcLabel An optional designation by which the material profile may be referred.</summary>
        private IfcLabel4X3 name;
        
        /// <summary>IfcText An optional description for the material.</summary>
        private IfcText4X3 description;
        
        /// <summary>IfcMaterial The relating material (may be assigned to multiple material profiles, and as profile used in structure).</summary>
        private IfcMaterial4X3 material;
        
        /// <summary>IfcProfileDef The IfcProfile (swept area) defining the IfcMaterial.</summary>
        private IfcProfileDef4X3 profile;
        
        /// <summary>IfcInteger Optional priority that allows for ordering of materials, the smaller the number the higher the priority e.g. when a void might be filled by multiple materials.</summary>
        private IfcInteger4X3 priority;
        
        /// <summary>IfcLabel Optionally allows to segregate materials belonging to different categories.</summary>
        private IfcLabel4X3 category;
        
        /// <summary>
        /// An optional designation by which the material profile may be referred.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 Name
        {
            // Plain field-backed accessor. It stores no derived state, so the attribute can be
            // read before or after the other attributes are set, in any order.
            get
            {
                return this.name;
            }
            set
            {
                // The label is stored as given, with no check. Null stays null and means the
                // optional designation is absent.
                this.name = value;
            }
        }
        
        /// <summary>
        /// An optional description for the material.
        /// </summary>
        [EntityAttribute]
        public IfcText4X3 Description
        {
            get
            {
                return this.description;
            }
            set
            {
                // The text is stored as given, with no check. Null means the optional description
                // is absent.
                this.description = value;
            }
        }
        
        /// <summary>
        /// The relating material (may be assigned to multiple material profiles, and as profile used in structure).
        /// </summary>
        [EntityAttribute]
        public IfcMaterial4X3 Material
        {
            get
            {
                // The material reference is returned as stored. The same material instance may be
                // shared by several material profiles, so changes made through it are seen by
                // every profile that holds it.
                return this.material;
            }
            set
            {
                // The reference is stored without checks or copying. Replacing it does not update
                // any other profile that held the previous material.
                this.material = value;
            }
        }
        
        /// <summary>
        /// The IfcProfile (swept area) defining the IfcMaterial.
        /// </summary>
        [EntityAttribute]
        public IfcProfileDef4X3 Profile
        {
            get
            {
                return this.profile;
            }
            set
            {
                // The profile definition is stored by reference. The profile's own Y axis gives
                // the default material direction, so swapping the profile changes that direction
                // for this entry too.
                this.profile = value;
            }
        }
        
        /// <summary>
        /// Optional priority that allows for ordering of materials, the smaller the number the higher the priority e.g. when a void might be filled by multiple materials.
        /// </summary>
        [EntityAttribute]
        public IfcInteger4X3 Priority
        {
            get
            {
                // The priority is returned unchanged. A smaller number means a higher priority, so
                // a value of 1 ranks before 5 when materials compete for the same void.
                return this.priority;
            }
            set
            {
                // No range or uniqueness check is made here. Two profiles may carry the same
                // priority, and null leaves the ordering unspecified.
                this.priority = value;
            }
        }
        
        /// <summary>
        /// Optionally allows to segregate materials belonging to different categories.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 Category
        {
            get
            {
                return this.category;
            }
            set
            {
                // The category is stored as given. Null means no category separates this material
                // from others.
                this.category = value;
            }
        }

        /// <summary>
        /// Determines whether the given material profile set references this material profile.
        /// </summary>
        private bool IsReferencedBy(
                IfcMaterialProfileSet4X3 profileSet)
        {
            return profileSet.MaterialProfiles.Equals(this);
        }
    }

    /// <summary>
    /// <para>An IfcMaterialProfileSet indicates that the IfcMaterial is associated with a composite (set of multiple profile) structural member, i.e. that the entire combined set of profiles shall be identified as composed of this material.</para><para>NOTE    A full description about the decision flow and the associativities of profiles and materials towards IfcProfileDef, IfcElement, IfcMaterial, IfcMaterialLayerSetUsage, IfcMaterialProfileSetUsage, IfcMaterialLayerRelationship, IfcMaterialProfileRelationship are given in IfcMaterialLayerSet.</para>
    /// </summary>
    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmaterialprofileset.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialProfileSet4X3 : IfcMaterialDefinition4X3
    {
        /// <summary>IfcLabel An optional designation by which the material profile set may be referred.</summary>
        private IfcLabel4X3 name;
        
        /// <summary>IfcText An optional description for the material profile set.</summary>
        private IfcText4X3 description;
        
        /// <summary>IfcMaterialProfile List of material profiles (may include the same material repeatedly).</summary>
        private IfcCollection<IfcMaterialProfile4X3> materialProfiles;
        
        /// <summary>IfcCompositeProfileDef An optional profile that is defining or referencing the cross-section that summarizes all the IfcMaterialProfiles used in one set or part.</summary>
        private IfcCompositeProfileDef4X3 compositeProfile;
        
        /// <summary>
        /// An optional designation by which the material profile set may be referred.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 Name
        {
            get
            {
                // Plain accessor for the set's optional designation. Null means no name was given.
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        
        /// <summary>
        /// An optional description for the material profile set.
        /// </summary>
        [EntityAttribute]
        public IfcText4X3 Description
        {
            get
            {
                return this.description;
            }
            set
            {
                // The text is stored unchanged. Null means the optional description is absent.
                this.description = value;
            }
        }
        
        /// <summary>
        /// List of material profiles (may include the same material repeatedly).
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcMaterialProfile4X3))]
        public IfcCollection<IfcMaterialProfile4X3> MaterialProfiles
        {
            get
            {
                // The list object itself is returned, not a copy. Adding or removing entries
                // through it changes this set directly.
                return this.materialProfiles;
            }
            set
            {
                // The collection reference is kept as passed, so the caller and this set share one
                // list afterward. The list may repeat the same material, so nothing here removes
                // duplicates. Null leaves the set with no list.
                this.materialProfiles = value;
            }
        }
        
        /// <summary>
        /// An optional profile that is defining or referencing the cross-section that summarizes all the IfcMaterialProfiles used in one set or part.
        /// </summary>
        [EntityAttribute]
        public IfcCompositeProfileDef4X3 CompositeProfile
        {
            get
            {
                // The composite profile is optional and is returned as stored. Null means no
                // cross-section summarising the member profiles is given.
                return this.compositeProfile;
            }
            set
            {
                // The composite profile is stored by reference with no check that it matches the
                // profiles in MaterialProfiles.
                this.compositeProfile = value;
            }
        }
    }

    /// <summary>
    /// <para>The IfcMaterialProfileSetUsage comprises the provision of information for how to IfcMaterialProfileSet and IfcProfileSet is used for a specific element, e.g. a column or a beam.</para>
    /// </summary>
    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmaterialprofilesetusage.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialProfileSetUsage4X3 : IfcMaterialUsageDefinition4X3
    {
        /// <summary>IfcMaterialProfileSet The applicable profile set.</summary>
        private IfcMaterialProfileSet4X3 forProfileSet;
        
        /// <summary>IfcCardinalPointReference Denotes the cardinal point along the dominant axis (e.g. beam axis or other center line) of the element to which the profile association applies.</summary>
        private IfcCardinalPointReference4X3 cardinalPoint;
        
        /// <summary>IfcPositiveLengthMeasure A value denoting the length (or height, width, thickness) along the axis upon which the profile extrusion starts.  If no value is given, it is set to zero.</summary>
        private IfcPositiveLengthMeasure4X3 referenceExtent;
        
        /// <summary>
        /// The applicable profile set.
        /// </summary>
        [EntityAttribute]
        public IfcMaterialProfileSet4X3 ForProfileSet
        {
            get
            {
                // Returns the profile set this usage applies to. The set object may be shared by
                // several usages.
                return this.forProfileSet;
            }
            set
            {
                // The profile set is stored by reference. Changes to that set's profiles show
                // through every usage that points at it.
                this.forProfileSet = value;
            }
        }
        
        /// <summary>
        /// Denotes the cardinal point along the dominant axis (e.g. beam axis or other center line) of the element to which the profile association applies.
        /// </summary>
        [EntityAttribute]
        public IfcCardinalPointReference4X3 CardinalPoint
        {
            get
            {
                // The cardinal point is returned as stored. It picks where on the profile the
                // element's axis passes.
                return this.cardinalPoint;
            }
            set
            {
                // The value is stored without validation. Any value of the type is accepted here.
                this.cardinalPoint = value;
            }
        }
        
        /// <summary>
        /// A value denoting the length (or height, width, thickness) along the axis upon which the profile extrusion starts.  If no value is given, it is set to zero.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 ReferenceExtent
        {
            get
            {
                // The stored value is returned as is. A null here means the extent was not given,
                // which the description above treats as zero.
                return this.referenceExtent;
            }
            set
            {
                // No positivity or range check is made in this setter. Null is kept, not replaced
                // by zero.
                this.referenceExtent = value;
            }
        }
    }

    /// <summary>
    /// <para>The IfcMaterialProfileSetUsageTapering comprises the provision of information for how to IfcMaterialProfileSet and IfcProfileSet is used for a specific element, where profiles vary from the set.</para><para>If it is desired to make reference to the tapering specification from within a specification of IfcProfileDef then an association is needed between the IfcProfileDef and the IfcMaterialProfileSetUsageTapering via IfcRelAssociatesMaterial!</para>
    /// </summary>
    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmaterialprofilesetusagetapering.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialProfileSetUsageTapering4X3 : IfcMaterialProfileSetUsage4X3
    {
        /// <summary>IfcMaterialProfileSet The applicable profile set of the element's end.</summary>
        private IfcMaterialProfileSet4X3 forProfileEndSet;
        
        /// <summary>IfcCardinalPointReference Denotes the cardinal point around which the tapering is applied at the element end  (e.g. on the column tip).</summary>
        private IfcCardinalPointReference4X3 cardinalEndPoint;
        
        /// <summary>
        /// The applicable profile set of the element's end.
        /// </summary>
        [EntityAttribute]
        public IfcMaterialProfileSet4X3 ForProfileEndSet
        {
            get
            {
                // The end profile set pairs with the start set inherited as ForProfileSet. The two
                // together describe how the section varies along the element.
                return this.forProfileEndSet;
            }
            set
            {
                // Stored by reference with no check that it holds as many profiles as the start
                // set.
                this.forProfileEndSet = value;
            }
        }
        
        /// <summary>
        /// Denotes the cardinal point around which the tapering is applied at the element end  (e.g. on the column tip).
        /// </summary>
        [EntityAttribute]
        public IfcCardinalPointReference4X3 CardinalEndPoint
        {
            get
            {
                // The end cardinal point is kept separate from the inherited start CardinalPoint,
                // so start and end may differ.
                return this.cardinalEndPoint;
            }
            set
            {
                // The value is stored without validation.
                this.cardinalEndPoint = value;
            }
        }
    }

    /// <summary>
    /// <para>IfcMaterialProfile with offsetting parameters to adjust the representation of the swept area of IfcSurface within the body representation.</para>
    /// </summary>
    /// <remarks>
    /// IFC4 Reference: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcmaterialprofilewithoffsets.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMaterialProfileWithOffsets4X3 : IfcMaterialProfile4X3
    {
        /// <summary>IfcLengthMeasure A list of offset values (to be used dependent from the LateralReference).</summary>
        private IfcCollection<IfcLengthMeasure4X3> offsetValues;
        
        /// <summary>
        /// A list of offset values (to be used dependent from the LateralReference).
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLengthMeasure4X3))]
        public IfcCollection<IfcLengthMeasure4X3> OffsetValues
        {
            get
            {
                // The offset list object itself is returned, so edits through it change this
                // profile's offsets.
                return this.offsetValues;
            }
            set
            {
                // The collection is shared with the caller, not copied. How many values it holds
                // and what each means depend on the lateral reference. Null means no offsets.
                this.offsetValues = value;
            }
        }
    }
}
#pragma warning restore 1591
