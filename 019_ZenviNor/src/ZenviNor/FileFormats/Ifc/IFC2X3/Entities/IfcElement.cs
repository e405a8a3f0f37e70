using System;
using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcElement definition.
    ///</summary>
    ///<remarks>
    /// The IfcElement is a generic type for all subtypes that relate to the composition of an AEC building element. Elements own their specific geometric representation, their material, and commonly can have openings placed into them. Elements can contain certain types of electrical fillings.
    /// 
    ///  HISTORY : : Version 2x2 changes name from "GeometricElement" to "Element".
    ///  IFC2x Edition 3 : The IfcElementType has been introduced to complement element occurrences by type definitions.
    /// 
    /// Definition from IAI: 
    ///#HIDECONTENT
    /// 
    /// EXAMPLE 1: In order to represent an object of building element within an IFC data exchange file, any of the subtypes of IfcElement may be instantiated. 
    /// 
    /// EXPRESS representation: 
    /// 
    /// ENTITY IfcElement 
    /// 
    ///  SUBTYPE OF(IfcProduct);  
    ///  Tag : OPTIONAL IfcIdentifier;  
    /// INVERSE 
    ///  FillsVoids : SET [0:1] OF IfcRelFillsElement FOR RelatedBuildingElement;  
    ///  ConnectedTo : SET [0:?] OF IfcRelConnectsElements FOR RelatingElement;  
    ///  CoversSpaces : SET [0:?] OF IfcRelCoversBldgElements FOR RelatingBuildingElement;  
    ///  HasProjections : SET [0:?] OF IfcRelProjectsElement FOR RelatingElement;  
    ///  ContainsElements : SET [0:?] OF IfcRelConnectsStructuralElement FOR RelatingElement;  
    ///  ReferencedInStructures : SET [0:?] OF IfcRelReferencedInSpatialStructure FOR RelatedElements;  
    ///  HasPorts : SET [0:?] OF IfcRelConnectsPortToElement FOR RelatedElement;  
    ///  HasOpenings : SET [0:?] OF IfcRelVoidsElement FOR RelatingBuildingElement;  
    ///  IsConnectionRealization : SET [0:?] OF IfcRelConnectsWithRealizingElements FOR RealizingElements;  
    ///  ProvidesBoundaries : SET [0:?] OF IfcRelSpaceBoundary FOR RelatedBuildingElement;  
    ///  ConnectedFrom : SET [0:?] OF IfcRelConnectsElements FOR RelatedElement;  
    ///  ContainedInStructure : SET [0:1] OF IfcRelContainedInSpatialStructure FOR RelatedElements;  
    ///  WHERE  
    ///  WR11 : SIZEOF(QUERY(Temp <* FillsVoids|SELF :<>: Temp.RelatingOpeningElement.VoidsElements.RelatingBuildingElement)) = 0;  
    ///  WR12 : SIZEOF(QUERY(Temp <* ConnectedTo|SELF :=: Temp.RelatedElement)) = 0;  
    ///  WR13 : SIZEOF(QUERY(Temp <* CoversSpaces|SELF :=: Temp.RelatedCoverings[1].CoversSpaces.RelatedBuildingElement)) = 0;  
    ///  WR14 : SIZEOF(QUERY(Temp <* HasProjections|SELF :<>: Temp.RelatedFeatureElement.ProjectsElements.RelatingElement)) = 0;  
    ///  WR15 : SIZEOF(QUERY(Temp <* ContainsElements|SELF :<>: Temp.RelatedStructuralConnection.ConnectsStructuralMembers.RelatingStructuralMember)) = 0;  
    ///  WR16 : SIZEOF(QUERY(Temp <* ReferencedInStructures|SELF IN Temp.RelatingStructure.ContainsElements.RelatedElements)) = 0;  
    ///  WR161 : SIZEOF(QUERY(Temp <* SELF.HasPorts | 'IFC2X3.IFCRELCONNECTSPORTTOELEMENT' IN TYPEOF(Temp))) = 0;  
    ///  WR162 : SIZEOF(QUERY(Temp <* SELF.HasPorts | 'IFC2X3.IFCRELCONTAINEDINSPATIALSTRUCTURE' IN TYPEOF(Temp))) = 0;  
    ///  WR163 : SIZEOF(QUERY(Temp <* SELF.HasPorts | 'IFC2X3.IFCRELCONNECTSELEMENTS' IN TYPEOF(Temp))) = 0;  
    ///  WR17 : SIZEOF(QUERY(Temp <* HasOpenings|SELF :<>: Temp.RelatedOpeningElement.HasFillings.RelatedBuildingElement)) = 0;  
    ///  WR171 : SIZEOF(QUERY(Codd <* SELF.IsConnectionRealization | 'IFC2X3.IFCRELSPACEBOUNDARY' IN TYPEOF(Codd))) = 0;  
    ///  WR18 : SIZEOF(QUERY(Temp <* ProvidesBoundaries|SELF :<>: Temp.RelatingSpace.BoundedBy.RelatedBuildingElement)) = 0;  
    ///  WR19 : SIZEOF(QUERY(Temp <* ConnectedFrom|SELF :=: Temp.RelatingElement)) = 0;  
    ///  WR20 : SIZEOF(QUERY(Temp <* ContainedInStructure|SELF IN Temp.RelatingStructure.ContainsElements.RelatedElements)) = 0;  
    /// END_ENTITY;
    /// NOTE (ed): WR3 - IfcElement shouldn't be assigned a representation of Representation Type "CoG", which means only an Centre of Gravity curve is associated to it (no geometric representation).
    /// </remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcElement : IfcProduct
    {
        /// <summary>
        /// An alpha-numeric identification of an element.
        /// </summary>
        private IfcIdentifier fdli;
        /// <summary>
        /// An alpha-numeric identification of an element.
        /// </summary>
        [IfcPersistedProperty]
        public IfcIdentifier Tag
        {
            get
            {
                return this.fdli;
            }
            set
            {
                this.fdli = value;
            }
        } 
        /// <summary>
        /// Gets or sets the fills voids inverse attribute. This is the inverse side of the relationship IfcRelFillsElement.RelatedBuildingElement. In addition, one or more elements (each of the IfcRelFillsElement relationship) may relate to an opening element (indirectly through this relationship).
        /// </summary>
        /// <value>
        /// The fills voids.
        /// </value>
        public IfcRelFillsElement FillsVoids
        {
            get
            {
                return (IfcRelFillsElement)this.GetInverse((IfcRelFillsElement newValue) =>
                {
                    return newValue.RelatedBuildingElement != null && newValue.RelatedBuildingElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the connected to inverse attribute. This is the inverse side of the relationship IfcRelConnectsElements.RelatingElement. The relationship IfcRelConnectsElements may be used in order to define logical (and possibly later physical) connections of elements. Only logical connections are defined at the IfcElement types level.
        /// </summary>
        /// <value>
        /// The connected to.
        /// </value>
        public IfcRelConnectsElements ConnectedTo
        {
            get
            {
                return (IfcRelConnectsElements)this.GetInverse((IfcRelConnectsElements newValue) =>
                {
                    return newValue.RelatingElement != null && newValue.RelatingElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the covers spaces inverse attribute. This is the inverse side of the relationship IfcRelCoversBldgElements.RelatingBuildingElement. The relation IfcRelCoversBldgElements allows for the explicit listing and partial typing of non-occurrence type elements (coverings).  
        /// </summary>
        /// <value>
        /// The covers spaces.
        /// </value>
        public IfcRelCoversBldgElements CoversSpaces
        {
            get
            {
                return (IfcRelCoversBldgElements)this.GetInverse((IfcRelCoversBldgElements newValue) =>
                {
                    return newValue.RelatingBuildingElement != null && newValue.RelatingBuildingElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the has projections inverse attribute. This is the inverse side of the relationship IfcRelProjectsElement.RelatingElement. It allows for the association for a number of IfcProjectionElement (to IfcElement), though it is recommended to use only one IfcProjectionElement per IfcElement.  
        /// </summary>
        /// <value>
        /// The has projections.
        /// </value>
        public IfcRelProjectsElement HasProjections
        {
            get
            {
                return (IfcRelProjectsElement)this.GetInverse((IfcRelProjectsElement newValue) =>
                {
                    return newValue.RelatingElement != null && newValue.RelatingElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the contains elements inverse attribute. This is the inverse side of the relationship IfcRelConnectsStructuralElement.RelatingElement. IfcRelConnectsStructuralElement provides for the definition of structural nodes all within a defined structural item.
        /// </summary>
        /// <value>
        /// The contains elements.
        /// </value>
        public IfcRelConnectsStructuralElement ContainsElements
        {
            get
            {
                return (IfcRelConnectsStructuralElement)this.GetInverse((IfcRelConnectsStructuralElement newValue) =>
                {
                    return newValue.RelatingElement != null && newValue.RelatingElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the referenced in structures inverse attribute. This is the inverse side of the relationship IfcRelReferencedInSpatialStructure.RelatedElements. The attribute exists in order to provide a maximum API interface to this very important element. The attribute is identical to ContainedInStructure, and should be used to query as many structures as possible.  
        /// </summary>
        /// <value>
        /// The referenced in structures.
        /// </value>
        public IfcRelReferencedInSpatialStructure ReferencedInStructures
        {
            get
            {
                return (IfcRelReferencedInSpatialStructure)this.GetInverse((IfcRelReferencedInSpatialStructure newValue) =>
                {
                    return newValue.RelatedElements != null && newValue.RelatedElements.Contains(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the has ports inverse attribute. This is the inverse side of the relationship IfcRelConnectsPortToElement.RelatedElement. The ports attached to element are in the order of their definition owned by the element (IfcDistributionPort.FlowDirection).
        /// </summary>
        /// <value>
        /// The has ports.
        /// </value>
        public IfcRelConnectsPortToElement HasPorts
        {
            get
            {
                return (IfcRelConnectsPortToElement)this.GetInverse((IfcRelConnectsPortToElement newValue) =>
                {
                    return newValue.RelatedElement != null && newValue.RelatedElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the has openings inverse attribute. This is the inverse side of the relationship IfcRelVoidsElement.RelatingBuildingElement. One building element may contain a number of openings (still, for most application cases, a void should be associated with a single element only). Each opening belongs to one building element only.
        /// </summary>
        /// <value>
        /// The has openings.
        /// </value>
        public IfcRelVoidsElement HasOpenings
        {
            get
            {
                return (IfcRelVoidsElement)this.GetInverse((IfcRelVoidsElement newValue) =>
                {
                    return newValue.RelatingBuildingElement != null && newValue.RelatingBuildingElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the is connection realization inverse attribute. This is the inverse side of the relationship IfcRelConnectsWithRealizingElements.RealizingElements.
        /// </summary>
        /// <value>
        /// The is connection realization.
        /// </value>
        public IfcRelConnectsWithRealizingElements IsConnectionRealization
        {
            get
            {
                return (IfcRelConnectsWithRealizingElements)this.GetInverse((IfcRelConnectsWithRealizingElements newValue) =>
                {
                    return newValue.RealizingElements != null && newValue.RealizingElements.Contains(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the provides boundaries inverse attribute. This is the inverse side of the relationship IfcRelSpaceBoundary.RelatedBuildingElement. It allows for the explicit listing of a planar element (IfcWall, IfcSlab, IfcWindow) that defines a space description. 
        /// </summary>
        /// <value>
        /// The provides boundaries.
        /// </value>
        public IfcRelSpaceBoundary ProvidesBoundaries
        {
            get
            {
                return (IfcRelSpaceBoundary)this.GetInverse((IfcRelSpaceBoundary newValue) =>
                {
                    return newValue.RelatedBuildingElement != null && newValue.RelatedBuildingElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the connected from inverse attribute. This is the inverse side of the relationship IfcRelConnectsElements.RelatedElement. The relationship IfcRelConnectsElements may be used in order to define logical (and possibly later physical) connections of elements. Only logical connections are defined at the IfcElement type level.
        /// </summary>
        /// <value>
        /// The connected from.
        /// </value>
        public IfcRelConnectsElements ConnectedFrom
        {
            get
            {
                return (IfcRelConnectsElements)this.GetInverse((IfcRelConnectsElements newValue) =>
                {
                    return newValue.RelatedElement != null && newValue.RelatedElement.Equals(this);
                }
                );
            }
        } 
        /// <summary>
        /// Gets or sets the contained in structure inverse attribute. This is the inverse side of the relationship IfcRelContainedInSpatialStructure.RelatedElements. Containment is used for the spatial containment of elements in the spatial structure. In the current IFC release this is restricted to building elements only.
        /// </summary>
        /// <value>
        /// The contained in structure.
        /// </value>
        public IfcRelContainedInSpatialStructure ContainedInStructure
        {
            get
            {
                return (IfcRelContainedInSpatialStructure)this.GetInverse((IfcRelContainedInSpatialStructure newValue) =>
                {
                    return newValue.RelatedElements != null && newValue.RelatedElements.Contains(this);
                }
                );
            }
        } 
    }
}
