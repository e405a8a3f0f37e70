using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcPhysicalSimpleQuantity is an abstract supertype and generalization for all those physical quantities that hold the measures of a non-complex product.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from IAI: Each physical quantity is aggregated into a set of physical quantities, which are themselves assigned to IfcProduct or IfcTypeProduct instances.
    /// </para>
    /// <para>
    /// Use Definitions: The physical quantities are owned by the originating application, which is assigned using the IfcRelDefinesByProperties relationship object. For example, measuring the length of a beam may be as simple as 'Length'. Likewise, measuring an offset may be a simple as 'Offset'. The attribute Unit for IfcPhysicalSimpleQuantity is used to indicate the specific measurement unit for the value as included in subtypes. For example:
    /// </para>
    /// <para>
    /// LowerFlangeWidth =
    /// </para>
    /// <para>
    ///                                                (
    /// </para>
    /// <para>
    /// Name='Width_LowerFlange',        -- inherited from IfcPhysicalQuantity
    /// </para>
    /// <para>
    /// Unit=.MEASURE.
    /// </para>
    /// <para>
    ///)
    /// </para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity
    {
        private IfcNamedUnit unit;

        /// <summary>
        /// An optional attribute specifying the measuring unit of the assigned quantity.The units are always assigned to IfcPhysicalSimpleQuantity, while the actual quantity is described as a property of the sub-types as provided in this HCT.
        /// </summary>
        [zkb]
        public IfcNamedUnit Unit
        {
            get { return this.unit; }
            set { this.unit = value; }
        }

    }

}
