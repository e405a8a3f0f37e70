using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcPhysicalComplexQuantity inherits the generic definition of physical quantities from IfcPhysicalQuantity.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from IAI: All complex quantities are aggregated into a set of physical quantities, which are, themselves, assigned to IfcProduct or IfcTypeProduct instances. 
    /// </para>
    /// <para>
    /// NOTE: The attributes Discrimination and Quality are used to indicate the circumstances and type of measurement. The attribute Usage is used to indicate the pre-defined use of the complex quantity, such as specifying a unit cost, or the pricing structure. For example:
    /// </para>
    /// <para>
    /// VolumeCurtainWall =
    /// </para>
    /// <para>
    /// (
    /// </para>
    /// <para>
    /// Name='Volume_CurtainWall',         -- inherited from IfcPhysicalQuantity
    /// </para>
    /// <para>
    /// Discrimination='InclMullions',  -- added by IfcPhysicalComplexQuant, giving guidance of what is included in the volume
    /// </para>
    /// <para>
    /// Quality='Measured',
    /// </para>
    /// <para>
    /// Usage='Cost'              -- identifies the usage
    /// </para>
    /// <para>
    /// )
    /// </para>
    /// <para>
    ///    VolumeCurtainWall[1] <- IfcPhysicalComplexQuantity.HasQuantities[1:?] <- VolumeOfGlass
    /// </para>
    /// <para>
    ///                                                                    <- VolumeOfRectMullions
    /// </para>
    /// <para>
    ///                                                                    <- VolumeOfRectTransoms
    /// </para>
    /// <para>
    ///                                                                    <- VolumeOfTMullions
    /// </para>
    /// <para>
    ///                                                                    <- VolumeOfTTransoms
    /// </para>
    /// <para>
    ///                                                                    <- Location[0:1] (IfcLenghMesureValue) identifies the reference point (as measured relative from the local Placement.Relative position) that was used to originally measure the quantities. 
    /// </para>
    /// <para>
    /// The tools to edit the curtain wall may alter the position of the curtain wall's local origin, as result, any coordinate relative measurements may need to be update when redisplayed after an edit, e.g. if the length of the bottommost mullion needs to be increased by 80 because of new edits made. If Location[0:1] is omitted (i.e. for clarity) then the measurement location is understood to be the local origin of the product being measured. For example, in the above case, for a curtain wall system SurfaceArea being measured, and going up to infinity, the local origin of the curtain wall system would act in the same capacity a LengthMeasureValue asserted to act as Location. Inclusion of a Location association would assure that measurement process could accurately deal with the complexity of altered base reference along with time.
    /// </para>
    /// <para>HISTORY New entity in IFC Release 1.0</para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPhysicalComplexQuantity : IfcPhysicalQuantity
    {
        private IfcCollection<IfcPhysicalQuantity> hasQuantities;
        private IfcLabel discrimination;
        private IfcLabel quality;
        private IfcLabel usage;

        /// <summary>
        /// A set (one or more) of other quantities, where the sub quantities aggregate to produce the overall quantity definition. The resulting complexproperty can be assigned to a product as a quantitative definition to the product instance.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcPhysicalQuantity))]
        public IfcCollection<IfcPhysicalQuantity> HasQuantities
        {
            get { return this.hasQuantities; }
            set { this.hasQuantities = value; }
        }

        /// <summary>
        /// The discrimination is a descriptive attribute to further clarify the measured quantity. For example, if the quantity in side to side measure, then "Wide," "High," and "Deep" are valid pre-defined measures. This complements IfcPhysicalQuantity.Definition by identifying some of the physical measurement problems.
        /// </summary>
        [zkb]
        public IfcLabel Discrimination
        {
            get { return this.discrimination; }
            set { this.discrimination = value; }
        }

        /// <summary>
        /// The quality is a descriptive attribute to further clarify a measured quantity from a specified list of Quality (e.g. 'Exterior side to side'). This complements IfcPhysicalQuantity.Definition by identifying some of the physical measurement problems. It also indicate the quantity algorithm that was utilized for deriving this complex measure.
        /// </summary>
        [zkb]
        public IfcLabel Quality
        {
            get { return this.quality; }
            set { this.quality = value; }
        }

        /// <summary>
        /// The usage is a descriptive attribute to aid the access of related quantities into different presentation for different types of use (e.g. cost evaluation).
        /// </summary>
        [zkb]
        public IfcLabel Usage
        {
            get { return this.usage; }
            set { this.usage = value; }
        }

    }

}
