using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A pre-defined type for a physical quantity. The quantities may have different sets of attributes each of them representing one type of quantity.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from IAI: IfcPhysicalQuantity is the generic supertype for quantities holding different types of measures. The details that they may hold are provided by the types of the entities inheriting from IfcPhysicalQuantity. Examples are IfcQuantityLength, IfcQuantityArea, IfcQuantityVolume, IfcQuantityCount, IfcQuantityWeight and IfcQuantityTime.
    /// </para>
    /// <para>
    /// Use Definitions:
    /// </para>
    /// <para>
    /// All quantities are aggregated into a set of physical quantities, which are themselves assigned to IfcProduct instances using the IfcRelDefinesByProperties relationship object. Quantities are owned by the declaring application, where each use of a specific measure may be accompanied by a quantity take-off element for that measure, indicating what is actually being measured. For example, measuring the length of a beam may be as simple as 'Length' or may go further to 'HeadToToeLength'. Likewise, measuring the width of a wall may be as simple as 'Width' or may go further to 'SideToSideWidth'. But, the very most basic query can be given to locate all beams within four meters deep by retrieving all instances of IfcPhysicalSimpleQuantity.Depth less than four. It is up to the receiving software applications to provide intelligence around the types of measurement being queried. Therein, it's up to the receiving application to query all identifications and take-off components of that application to select how to interpret the quantities being referenced.
    /// </para>
    /// <para>
    /// HISTORY: New entity in IFC Release 1.5.
    /// </para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPhysicalQuantity : IfcEntityBase
    {
        private IfcLabel name;
        private IfcText description;

        /// <summary>
        /// The name of the quantity. The names of the quantity are provided as a list of pre-defined names. The domain is able to support arbitrary names.
        /// </summary>
        [zkb]
        public IfcLabel Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// An extended text describing the quantity assigned. This optional attribute may be used by the issuing application in conditions where the name of the property alone is not sufficent.
        /// </summary>
        [zkb]
        public IfcText Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// The inverse relationship from the measured values of the physical complex quantity.
        /// </summary>
        private Boolean IsPartOf(IfcPhysicalComplexQuantity complexQuantity)
        {
            return complexQuantity.HasQuantities != null && complexQuantity.HasQuantities.Contains(this);
        }

    }

}
