namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural load linear force load describes linearly varying forces acting along an edge or a contour. There are forces in global X, Y and Z direction and moments about the X, Y and Z axis. Instances of this class are grouped by IfcStructuralLoadStatic. In the context of an IfcStructuralLoad a load can only occur once! This gives the possibility to create a specific load group for a type of load, and by assigning the different Instances of IfcForceLoad to the Load Group a specific amount of these loads could be represented. If data are related to a surface element like IfcArbitraryClosedProfiles or IfcArbitraryOpenProfile, then the edge load is related to the profile. Sign: FORCE(-1.0, 0.0, 0.0) means a pressure in positive X direction.
    /// </para>
    /// <para>
    /// <para>HISTORY: New entity in IFC2x Addendum 1</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadLinearForce2X3 : IfcStructuralLoadStatic2X3
    {
        /// <summary>
        /// <para>
        /// Value of the linear force in x direction.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLinearForceMeasure2X3 LinearForceX
        {
            get
            {
                return this.linearForceX;
            }
            set
            {
                this.linearForceX = value;
            }
        }

        private IfcLinearForceMeasure2X3 linearForceX;

        /// <summary>
        /// <para>
        /// Value of the linear force in y direction.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLinearForceMeasure2X3 LinearForceY
        {
            get
            {
                return this.linearForceY;
            }
            set
            {
                this.linearForceY = value;
            }
        }

        private IfcLinearForceMeasure2X3 linearForceY;

        /// <summary>
        /// <para>
        /// Value of the linear force in z direction.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLinearForceMeasure2X3 LinearForceZ
        {
            get
            {
                return this.linearForceZ;
            }
            set
            {
                this.linearForceZ = value;
            }
        }

        private IfcLinearForceMeasure2X3 linearForceZ;

        /// <summary>
        /// <para>
        /// Value of the linear moment about the x axis.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLinearMomentMeasure2X3 LinearMomentX
        {
            get
            {
                return this.linearMomentX;
            }
            set
            {
                this.linearMomentX = value;
            }
        }

        private IfcLinearMomentMeasure2X3 linearMomentX;

        /// <summary>
        /// <para>
        /// Value of the linear moment about the y axis.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLinearMomentMeasure2X3 LinearMomentY
        {
            get
            {
                return this.linearMomentY;
            }
            set
            {
                this.linearMomentY = value;
            }
        }

        private IfcLinearMomentMeasure2X3 linearMomentY;

        /// <summary>
        /// <para>
        /// Value of the linear moment about the z axis.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLinearMomentMeasure2X3 LinearMomentZ
        {
            get
            {
                return this.linearMomentZ;
            }
            set
            {
                this.linearMomentZ = value;
            }
        }

        private IfcLinearMomentMeasure2X3 linearMomentZ;
    }
}
