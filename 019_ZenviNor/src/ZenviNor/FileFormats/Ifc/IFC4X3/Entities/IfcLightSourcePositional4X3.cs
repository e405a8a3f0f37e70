/*
 * Describes a light source at a point: a Cartesian position, a radius and three attenuation
 * factors, added to the name, colour and intensities of IfcLightSource4X3. The class is concrete,
 * unlike its abstract base, so it can be instantiated directly. Each property simply reads or
 * writes its private field with no checks or conversions.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLightSourcePositional SUPERTYPE OF(ONEOF(IfcLightSourceSpot));
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// Position : IfcCartesianPoint
    /// Radius : IfcPositiveLengthMeasure
    /// ConstantAttenuation : IfcReal
    /// DistanceAttenuation : IfcReal
    /// QuadricAttenuation : IfcReal
    /// </para>
    /// </summary>
    /// <remarks>
    /// HISTORY :New entity in IFC Release 3.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLightSourcePositional4X3 : IfcLightSource4X3 {
        #region Fields
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint4X3 position;
        /// <summary>
        /// Stored with no range check in this class, so any value the caller supplies, zero
        /// included, is kept as is.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 radius;
        /// <summary>
        /// The three attenuation factors are independent IfcReal4X3 values. This class neither
        /// combines them nor requires any of them to be set.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3 constantAttenuation;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3 distanceAttenuation;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3 quadricAttenuation;
        #endregion
        #region Properties
        /// <summary>
        /// Position here is a point, not the axis placement used by the goniometric source, so the
        /// two Position properties are not interchangeable.
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianPoint4X3 Position {
            get { return this.position; }
            set { this.position = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure4X3 Radius {
            get { return this.radius; }
            set { this.radius = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3 ConstantAttenuation {
            get { return this.constantAttenuation; }
            set { this.constantAttenuation = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3 DistanceAttenuation {
            get { return this.distanceAttenuation; }
            set { this.distanceAttenuation = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcReal4X3 QuadricAttenuation {
            get { return this.quadricAttenuation; }
            set { this.quadricAttenuation = value; }
        }
        #endregion

    }
}
