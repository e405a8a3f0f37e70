using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcReinforcingMesh defines a planar reinforcing element made of a mesh of steel bars that are perpendicular to each other.
    /// The mesh is defined by its length and width.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcReinforcingMesh is defined as a subtype of <see langword="IfcReinforcingElement"/>.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcReinforcingMesh2X3 : IfcReinforcingElement2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 meshLength;
        /// <summary>
        /// Returns MeshLength
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 MeshLength
        {
            get
            {
                return meshLength; 
            }
            set
            {
                meshLength = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 meshWidth;
        /// <summary>
        /// Returns MeshWidth
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 MeshWidth
        {
            get
            {
                return meshWidth; 
            }
            set
            {
                meshWidth = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 longitudinalBarNominalDiameter;
        /// <summary>
        /// Returns LongitudinalBarNominalDiameter
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 LongitudinalBarNominalDiameter
        {
            get
            {
                return longitudinalBarNominalDiameter; 
            }
            set
            {
                longitudinalBarNominalDiameter = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 transverseBarNominalDiameter;
        /// <summary>
        /// Returns TransverseBarNominalDiameter
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 TransverseBarNominalDiameter
        {
            get
            {
                return transverseBarNominalDiameter; 
            }
            set
            {
                transverseBarNominalDiameter = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3 longitudinalBarCrossSectionArea;
        /// <summary>
        /// Returns LongitudinalBarCrossSectionArea
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3 LongitudinalBarCrossSectionArea
        {
            get
            {
                return longitudinalBarCrossSectionArea; 
            }
            set
            {
                longitudinalBarCrossSectionArea = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3 transverseBarCrossSectionArea;
        /// <summary>
        /// Returns TransverseBarCrossSectionArea
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3 TransverseBarCrossSectionArea
        {
            get
            {
                return transverseBarCrossSectionArea; 
            }
            set
            {
                transverseBarCrossSectionArea = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 longitudinalBarSpacing;
        /// <summary>
        /// Returns LongitudinalBarSpacing
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 LongitudinalBarSpacing
        {
            get
            {
                return longitudinalBarSpacing; 
            }
            set
            {
                longitudinalBarSpacing = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 transverseBarSpacing;
        /// <summary>
        /// Returns TransverseBarSpacing
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 TransverseBarSpacing
        {
            get
            {
                return transverseBarSpacing; 
            }
            set
            {
                transverseBarSpacing = value; 
            }
        }
    }
    /* IfcReinforcingMesh */
}
