/*
 * Defines IFC 4x3 entity classes for shape representations, their contexts, items and maps, and
 * for resources and resource-level relationships. Each class keeps its attributes in private
 * fields behind plain get/set properties marked [EntityAttribute]. Collection-valued properties
 * also carry [TypeReference], which names the element type. Private predicates in the
 * inverse-attribute regions check whether another entity points back at this one: they null-check
 * the forward reference, then compare it with Equals or Contains. Explicit interface
 * implementations present a representation as a named list of linked items, an item as the owner
 * of its style links, and a map as a placement holder that pairs an origin with a representation.
 */
using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IfcTool;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.DataStructures;
    using System.Linq;
    using ifc_entity = global::ZenviNor.FileFormats.Ifc.IfcTool.IfcEntityBase;
    using IIfcEntity = global::ZenviNor.FileFormats.Ifc.IfcTool.IIfcEntity;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcRepresentation4X3 : ifc_entity, ILinkedItems, IIfcEntity, IDrawingEntity
    {
        #region Fields
        private IfcRepresentationContext4X3 contextOfItems;
        private IfcLabel4X3 representationIdentifier;
        private IfcLabel4X3 representationType;
        /// <summary>
        /// Nothing here assigns Items, so it stays null until set; GetMembers below covers that
        /// case.
        /// </summary>
        private IfcCollection<IfcRepresentationItem4X3> items;
        #endregion
        #region Explicit ILinkedItems Implementation
        /// <summary>
        /// The name given to ILinkedItems consumers comes from the RepresentationType label's
        /// Value, not from RepresentationIdentifier.
        /// </summary>
        string ILinkedItems.GetName()
        {
            // A representation read without a type label returns an empty name.
            return RepresentationType == null ? string.Empty : RepresentationType.Value;
        }

        IfcCollection<IIfcCollectionOwner> ILinkedItems.GetMembers()
        {
            // A null Items yields a new empty collection typed to IfcRepresentationItem4X3, so
            // callers can iterate without a null check. Otherwise each item is passed through
            // Select as an IIfcCollectionOwner, which every item can be because
            // IfcRepresentationItem4X3 implements that interface.
            return Items == null ? new IfcCollection<IIfcCollectionOwner>(typeof(IfcRepresentationItem4X3)) : Items.Select<IIfcCollectionOwner>((IfcRepresentationItem4X3 ir) => ir);
        }

        #endregion

        #region Instance Attributes
        [EntityAttribute]
        public IfcRepresentationContext4X3 ContextOfItems
        {
            get { return this.contextOfItems; }
            set { this.contextOfItems = value; }
        }

        [EntityAttribute]
        public IfcLabel4X3 RepresentationIdentifier
        {
            get { return this.representationIdentifier; }
            set { this.representationIdentifier = value; }
        }

        [EntityAttribute]
        public IfcLabel4X3 RepresentationType
        {
            get { return this.representationType; }
            set { this.representationType = value; }
        }

        /// <summary>
        /// TypeReference records IfcRepresentationItem4X3 as the element type of this collection,
        /// alongside the generic argument.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcRepresentationItem4X3))]
        public IfcCollection<IfcRepresentationItem4X3> Items
        {
            get { return this.items; }
            set { this.items = value; }
        }
        #endregion

        #region Inverse Attributes
        /// <exclude/>
        private bool IsMappedBy(IfcRepresentationMap4X3 map)
        {
            // True only when the map's MappedRepresentation is set and Equals this representation.
            // Checking for null first keeps Equals from being called on a null reference, and a
            // map with no representation answers false.
            return map.MappedRepresentation != null && map.MappedRepresentation.Equals(this);
        }

        /// <exclude/>
        private bool IsAssignedToLayer(IfcPresentationLayerAssignment4X3 layerAssignment)
        {
            // AssignedItems holds IfcLayeredItem4X3 wrappers, so each is unwrapped to its Value
            // before Contains compares it with this. A layer whose AssignedItems is null answers
            // false and is not enumerated.
            return layerAssignment.AssignedItems != null && layerAssignment.AssignedItems.Select<object>((IfcLayeredItem4X3 i) => i.Value).Contains(this);
        }

    /// <exclude/>
    private bool IsRepresentationOf(IfcProductRepresentation4X3 shape)
    {
        // Membership is tested on the product representation's Representations collection. A null
        // collection counts as "not a representation of".
        return shape.Representations != null && shape.Representations.Contains(this);
    }
        #endregion
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcRepresentationContext4X3 : ifc_entity
    {
        #region Fields
        private IfcLabel4X3 contextIdentifier;
        private IfcLabel4X3 contextType;
        #endregion

        #region Instance Attributes
        [EntityAttribute]
        public IfcLabel4X3 ContextIdentifier
        {
            get { return this.contextIdentifier; }
            set { this.contextIdentifier = value; }
        }

        [EntityAttribute]
        public IfcLabel4X3 ContextType
        {
            get { return this.contextType; }
            set { this.contextType = value; }
        }
        #endregion
        
        #region Inverse Attributes
        /// <exclude/>
       private bool IsContextOf(IfcRepresentation4X3 shape)
        {
            // A representation belongs to this context only when its ContextOfItems is non-null
            // and Equals this instance.
            return shape.ContextOfItems != null && shape.ContextOfItems.Equals(this);
        }
        #endregion
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract partial class IfcRepresentationItem4X3 : ifc_entity, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        #region Explicit IIfcCollectionOwner Implementation
        IfcCollection<IIfcCollectionHolder4> IIfcCollectionOwner.GetRelated()
        {
            // Maps each IfcStyledItem4X3 in StyledByItem to IIfcCollectionHolder4 through Select.
            // Unlike GetMembers, this body has no null check of its own on the source collection.
            return StyledByItem.Select<IIfcCollectionHolder4>((IfcStyledItem4X3 sb) => sb);
        }

        #endregion

        #region Inverse Attributes
        /// <exclude/>
        private bool IsAssignedToLayer(IfcPresentationLayerAssignment4X3 layerAssignment)
        {
            // Same test as on IfcRepresentation4X3: each layered item's wrapped Value is compared
            // with this representation item, and a null AssignedItems gives false.
            return layerAssignment.AssignedItems != null && layerAssignment.AssignedItems.Select<object>((IfcLayeredItem4X3 i) => i.Value).Contains(this);
        }

        /// <exclude/>
        private bool IsStyledBy(IfcStyledItem4X3 item)
        {
            // A styled item refers to exactly one Item, so a null check followed by Equals on that
            // single reference is enough.
            return item.Item != null && item.Item.Equals(this);
        }
        #endregion
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRepresentationMap4X3 : ifc_entity, IIfcPlacementHolder, IIfcEntity, IDrawingEntity
    {
        #region Fields
        private IfcAxis2Placement4X3 mappingOrigin;
        private IfcRepresentation4X3 mappedRepresentation;
        #endregion
        #region Explicit IIfcPlacementHolder Implementation
        /// <summary>
        /// The placement-holder view hands out MappingOrigin as the select value. A null origin is
        /// passed through unchanged.
        /// </summary>
        IIfcSelect IIfcPlacementHolder.GetSelect()
        {
            return  MappingOrigin;
        }

        /// <summary>
        /// GetPlacement returns the mapped representation rather than the origin. The return works
        /// as ILinkedItems because IfcRepresentation4X3 implements that interface.
        /// </summary>
        ILinkedItems IIfcPlacementHolder.GetPlacement()
        {
            return  MappedRepresentation;
        }

        #endregion

        #region Instance Attributes
        /// <summary>
        /// MappingOrigin is the placement that GetSelect exposes.
        /// </summary>
        [EntityAttribute]
        public IfcAxis2Placement4X3 MappingOrigin
        {
            get { return this.mappingOrigin; }
            set { this.mappingOrigin = value; }
        }

        /// <summary>
        /// A reference to the representation that needs to be mapped.
        /// </summary>
        [EntityAttribute]
        public IfcRepresentation4X3 MappedRepresentation
        {
            get { return this.mappedRepresentation; }
            set { this.mappedRepresentation = value; }
        }
        #endregion

        #region Inverse Attributes
        /// <exclude/>
        private bool IsShapeOfAspect(IfcShapeAspect4X3 shapeAspect)
        {
            // Compares the shape aspect's PartOfProductDefinitionShape reference with this map,
            // and answers false when the aspect has none.
            return shapeAspect.PartOfProductDefinitionShape != null && shapeAspect.PartOfProductDefinitionShape.Equals(this);
        }

        /// <exclude/>
        private bool IsMappingSourceOf(IfcMappedItem4X3 mappedItem)
        {
            // A mapped item counts as using this map only when its MappingSource is non-null and
            // Equals this instance.
            return mappedItem.MappingSource != null && mappedItem.MappingSource.Equals(this);
        }
        #endregion
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcResource4X3 : IfcObject4X3
    {
        #region Fields
        /// <summary>
        /// Identification is a separate attribute from the Name and Description that IfcObject4X3
        /// may carry.
        /// </summary>
        private IfcIdentifier4X3 identification;
        private IfcText4X3 longDescription;
        #endregion

        #region Instance Attributes
        [EntityAttribute]
        public IfcIdentifier4X3 Identification
        {
            get { return this.identification; }
            set { this.identification = value; }
        }

        [EntityAttribute]
        public IfcText4X3 LongDescription
        {
            get { return this.longDescription; }
            set { this.longDescription = value; }
        }
        #endregion
        
        #region Inverse Attributes
        /// <exclude/>
        private bool IsAssignedResource(IfcRelAssignsToResource4X3 assignsToResource)
        {
            // True when the relationship's RelatingResource is set and Equals this resource. A
            // relationship with a null RelatingResource matches no resource.
            return assignsToResource.RelatingResource != null && assignsToResource.RelatingResource.Equals(this);
        }
        #endregion
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcResourceApprovalRelationship4X3 : IfcResourceLevelRelationship4X3
    {
        #region Instance Attributes
        /// <summary>
        /// The set of IfcResource&#39;s which are related to the IfcApproval.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcResourceObjectSelect4X3))]
        public IfcCollection<IfcResourceObjectSelect4X3> RelatedResourceObjects
        {
            get { return this.relatedResourceObjects; }
            set { this.relatedResourceObjects = value; }
        }
        /// <summary>
        /// The backing field is declared after its property here, unlike the Fields regions above;
        /// declaration order does not change behaviour.
        /// </summary>
        private IfcCollection<IfcResourceObjectSelect4X3> relatedResourceObjects;


        /// <summary>
        /// The reference to the approval which is related to the set of resources.
        /// </summary>
        [EntityAttribute]
        public IfcApproval4X3 RelatingApproval
        {
            get { return this.relatingApproval; }
            set { this.relatingApproval = value; }
        }
        private IfcApproval4X3 relatingApproval;

        #endregion
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcResourceConstraintRelationship4X3 : IfcResourceLevelRelationship4X3
    {
        #region Instance Attributes
        /// <summary>
        /// The constraint resource by which the target resources are required to be bound.
        /// </summary>
        [EntityAttribute]
        public IfcConstraint4X3 RelatingConstraint
        {
            get { return this.relatingConstraint; }
            set { this.relatingConstraint = value; }
        }
        private IfcConstraint4X3 relatingConstraint;


        /// <summary>
        /// The set of resources which are to be bound by the constraint resource.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcResourceObjectSelect4X3))]
        public IfcCollection<IfcResourceObjectSelect4X3> RelatedResourceObjects
        {
            get { return this.relatedResourceObjects; }
            set { this.relatedResourceObjects = value; }
        }
        private IfcCollection<IfcResourceObjectSelect4X3> relatedResourceObjects;

        #endregion
    }

    /// <summary>
    /// Abstract base holding only Name and Description. The approval and constraint relationship
    /// classes above add their relating and related attributes to it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcResourceLevelRelationship4X3 : ifc_entity
    {
        #region Fields
        private IfcLabel4X3 name;
        private IfcText4X3 description;
        #endregion

        #region Instance Attributes
        /// <summary>
        /// Optionally defines the name of this type of relationship
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        [EntityAttribute]
        public IfcText4X3 Description
        {
            get { return this.description; }
            set { this.description = value; }
        }
        #endregion
    }

}
