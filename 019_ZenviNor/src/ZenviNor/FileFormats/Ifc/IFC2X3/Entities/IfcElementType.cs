using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcElementType definition.
    ///</summary>
    ///<remarks>
    /// A type of a building element is a predefined element, intended to be instantiated with different parameters for each instance. Rather than stating this for every element instance in a building, element types provide the list of all occurring types of a project, including all of their individual characteristics.
    ///  HISTORY : : New entity in IFC Release 2.0, subject of major name change in IFC2x Edition 2.
    /// 
    /// Attribute definition a.    Name - IfcRoot     Defines a user specific name for a type of an element. <br>
    ///  b.    Description - IfcRoot   Defines a user specific description for a type of an element. <br>
    ///  c.    ApplicableOccurrence : inherited  Defines a user specific identifier for a particular occurrence of an IfcElementType. From IfcTypeObject<br>
    ///  d.    HasPropertySets   :   optional inherited An IfcType may optionally have additional defining properties. The defining properties are grouped in the PropertySet entity and can be flexibly attached to any IfcObject through the IfcRelDefines relationship. From IfcTypeObject<br>
    /// Concept definitions<br>
    ///#HIDECONTENT
    /// 
    /// EXAMPLE 1: In order to complete the use definition for an element within an IFC model, the typed element must also declare one of the subtypes of IfcElement to which it might be assigned. Any subtype of IfcElement may be assigned.  
    /// 
    /// EXAMPLE 2: An IfcElementType instance that has attached a type specification of a single or double leaf window can be used as the declaration of alternative windows in a building. 
    /// </remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcElementType : IfcTypeProduct
    {
        /// <summary>
        /// Additional specification of the kind of element, if any has been defined. (Not yet defined in IFC 2x Edition 2.)
        ///  HISTORY : : Added in IFC2x Edition 2.
        /// </summary>
        private IfcLabel fdlz;
        /// <summary>
        /// Additional specification of the kind of element, if any has been defined. (Not yet defined in IFC 2x Edition 2.)
        ///  HISTORY : : Added in IFC2x Edition 2.
        /// </summary>
        [IfcPersistedProperty]
        public IfcLabel ElementType
        {
            get
            {
                return this.fdlz;
            }
            set
            {
                this.fdlz = value;
            }
        } 
    }
}
