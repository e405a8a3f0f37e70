using System;
using System.Linq;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.DocObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Measures;
using ZenviNor.FileFormats.Ifc.IFC4X3.Enums;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  The IfcShapeAspect provides a relationship of a portion of a product to any number of shape representations. For example, a specific portion of a product may be captured in a 'footprint' representation and a separate 'body' representation. Both representations would be related by the aspect element. Another application of this entity is to indicate positions for connections, the connections would be attached to an IfcShapeAspect.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcShapeAspect4X3 : IfcEntityBase
    {
        /// <summary>
        /// Holds the shape models this aspect groups. It stays null until assigned, so readers must
        /// allow for null as well as for an empty collection.
        /// </summary>
        IfcCollection<IfcShapeModel4X3> shapeRepresentations;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 name;
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 description;
        /// <summary>
        /// A logical value, so it can carry an unknown state as well as true and false.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLogical4X3 productDefinitional;
        /// <summary>
        /// Back link to the owning product representation; nothing here keeps it in step with that
        /// owner's list of aspects.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProductRepresentationSelect4X3 partOfProductDefinitionShape;

        /// <summary>
        /// Refers to a IfcShapeModel subtype.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcShapeModel4X3))]
        public IfcCollection<IfcShapeModel4X3> ShapeRepresentations
        {
            get
            {
                return
                    this.shapeRepresentations;
            }
            set
            {
                this.shapeRepresentations = value;
            }
        }


        /// <summary>
        ///  Name of the shape aspect. The possible values are defined by implementers agreement. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Name
        {
            get
            {
                return
                    this.name;
            }
            set
            {
                this.name = value;
            }
        }
        /// <summary>
        ///  Description about the shape aspect. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 Description
        {
            get
            {
                return
                    this.description;
            }
            set
            {
                this.description = value;
            }
        }
        /// <summary>
        ///  Indication whether or not the shape aspect defines the product. Some subclasses of IfcProduct (e.g. IfcLightSourceSpot) shall have a geometric representation. If the shape representation is directly related to the shape aspect, then the shape aspect set this characteristics to TRUE. 
        ///  
        ///  NOTE This attribute is named ProductDefinitional in IFC2x3. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLogical4X3 ProductDefinitional
        {
            get
            {
                return
                    this.productDefinitional;
            }
            set
            {
                this.productDefinitional = value;
            }
        }
        /// <summary>
        ///  Optional addition of inverse attribute for convenience. The shape is part of a product. Quite often the product shape definition is established through the involvement of several shape aspects, each of which in turn have several shape representations. The inverse attribute provides the connection of all shape aspects to the overall product. Note that at present there is no explicit relation between the different shape aspects, that describe the overall product. An IfcShapeAspect subtype may be created to manage such relationship. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProductRepresentationSelect4X3 PartOfProductDefinitionShape
        {
            get
            {
                return
                    this.partOfProductDefinitionShape;
            }
            set
            {
                this.partOfProductDefinitionShape = value;
            }
        }


        /// <summary>
        /// True only when this aspect is among the related resource objects of the relationship. A
        /// null list gives false rather than throwing, but a null relationship argument would
        /// throw.
        /// </summary>
        private bool IsRelatedResource(IfcExternalReferenceRelationship4X3 relationship)
        {
            if (relationship.RelatedResourceObjects != null)
            {
                // Each wrapped resource is unwrapped through Value before the comparison, so the
                // match is by reference to this object, not to its wrapper.
                return relationship.RelatedResourceObjects.Select<object>(resource => resource.Value).Contains(this);
            }
            return false;
        }
    }
}
