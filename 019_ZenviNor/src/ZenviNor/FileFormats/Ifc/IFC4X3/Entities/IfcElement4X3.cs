using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcElement</strong> 
    /// <para>
    /// An element is a component of the AEC facility, with a well defined objective in the project breakdown. An element is a basic component of the spatial structure and provides connectivity to the spatial structure and other elements. The IfcElement serves as a generalization for potential physical implementations.
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcElement
    /// 	 ABSTRACT SUPERTYPE OF (ONEOF
    /// 		 (IfcBuildingElement
    /// 		 ,IfcCivilElement
    /// 		 ,IfcDistributionElement
    /// 		 ,IfcElementAssembly
    /// 		 ,IfcElementarySurface
    /// 		 ,IfcEquipmentElement
    /// 		 ,IfcFeatureElement
    /// 		 ,IfcFurnishingElement
    /// 		 ,IfcGeographicElement
    /// 		 ,IfcTransportationDevice
    /// 		 ,IfcVirtualElement))
    /// 	 SUBTYPE OF (IfcProduct);
    /// 	Tag : OPTIONAL IfcIdentifier;
    /// INVERSE
    /// 	FillsVoids : SET [0:1] OF IfcRelFillsElement FOR RelatedBuildingElement;
    /// 	ConnectedTo : SET OF IfcRelConnectsElements FOR RelatingElement;
    /// 	InterferesElements : SET OF IfcRelInterferesElements FOR RelatedElement;
    /// 	HasInterferences : SET OF IfcRelInterferesElements FOR RelatingElement;
    /// 	HasProjections : SET OF IfcRelProjectsElement FOR RelatingElement;
    /// 	ReferencedInStructures : SET OF IfcRelReferencedInSpatialStructure FOR RelatedElements;
    /// 	HasPorts : SET OF IfcRelConnectsPortToElement FOR RelatingElement;
    /// 	HasOpenings : SET OF IfcRelVoidsElement FOR RelatingBuildingElement;
    /// 	IsConnectionRealization : SET OF IfcRelConnectsWithRealizingElements FOR RealizingElements;
    /// 	ProvidesBoundaries : SET OF IfcRelSpaceBoundary FOR RelatedBuildingElement;
    /// 	ConnectedFrom : SET OF IfcRelConnectsElements FOR RelatedElement;
    /// 	ContainedInStructure : SET [0:1] OF IfcRelContainedInSpatialStructure FOR RelatedElements;
    /// 	HasCoverings : SET OF IfcRelCoversBldgElements FOR RelatingBuildingElement;
    /// 	BoundedBy : SET OF IfcRelAdheresToElement FOR RelatingElement;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcelement.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcElement4X3 : IfcProduct4X3   {
        private IfcIdentifier4X3 tag;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>Tag</strong> 
        /// <para>
        /// Identifier for the occurrence of an element within the construction.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// Tag : OPTIONAL IfcIdentifier;
        /// </code>
        /// </para>
        /// </summary>
        [EntityAttributeAttribute]
        public IfcIdentifier4X3 Tag {
            get {
                return this.tag;
            }
            
            set {
                this.tag = value;
            }
        }
        
        private bool MatchesFillsVoids(IfcRelFillsElement4X3 relation) {
            return ((relation.RelatedBuildingElement != null) && relation.RelatedBuildingElement.Equals(this));
        }
        
        private bool MatchesConnectedTo(IfcRelConnectsElements4X3 relation) {
            return ((relation.RelatingElement != null) && relation.RelatingElement.Equals(this));
        }
        
        private bool MatchesInterferesElements(IfcRelInterferesElements4X3 relation) {
            return ((relation.RelatedElement != null) && relation.RelatedElement.Equals(this));
        }
        
        private bool MatchesHasInterferences(IfcRelInterferesElements4X3 relation) {
            return ((relation.RelatingElement != null) && relation.RelatingElement.Equals(this));
        }
        
        private bool MatchesHasProjections(IfcRelProjectsElement4X3 relation) {
            return ((relation.RelatingElement != null) && relation.RelatingElement.Equals(this));
        }
        
        private bool MatchesHasOpenings(IfcRelVoidsElement4X3 relation) {
            return ((relation.RelatingBuildingElement != null) && relation.RelatingBuildingElement.Equals(this));
        }
        
        private bool MatchesIsConnectionRealization(IfcRelConnectsWithRealizingElements4X3 relation) {
            return ((relation.RealizingElements != null) && relation.RealizingElements.Contains(this));
        }
        
        private bool MatchesProvidesBoundaries(IfcRelSpaceBoundary4X3 relation) {
            return ((relation.RelatedBuildingElement != null) && relation.RelatedBuildingElement.Equals(this));
        }
        
        private bool MatchesConnectedFrom(IfcRelConnectsElements4X3 relation) {
            return ((relation.RelatedElement != null) && relation.RelatedElement.Equals(this));
        }
        
        private bool MatchesContainedInStructure(IfcRelContainedInSpatialStructure4X3 relation) {
            return ((relation.RelatedElements != null) && relation.RelatedElements.Contains(this));
        }
        
        private bool MatchesHasCoverings(IfcRelCoversBldgElements4X3 relation) {
            return ((relation.RelatingBuildingElement != null) && relation.RelatingBuildingElement.Equals(this));
        }
        
        private bool MatchesBoundedBy(IfcRelAdheresToElement4X3 relation) {
            return ((relation.RelatingElement != null) && relation.RelatingElement.Equals(this));
        }
    }
}
