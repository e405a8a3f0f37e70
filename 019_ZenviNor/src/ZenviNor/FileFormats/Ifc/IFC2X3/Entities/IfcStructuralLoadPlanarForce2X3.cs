namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural load planar force describes forces acting on a surface. There are forces in global X, Y and Z direction. Instances of this class are grouped by IfcStructuralLoadStatic. In the context of an IfcStructuralLoadGroup a load can only occur once! This gives the possibility to create a specific load group for a type of load, and by assigning the different Instances of IfcForceLoad to the Load Group a specific amount of these loads could be represented. Sign: FORCE(0.0, 0.0, -5.0) means a pressure in negative Z direction.
    /// </para>
    /// <para>
    /// <para>HISTORY: New entity in IFC2x Addendum 1</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadPlanarForce2X3 : IfcStructuralLoadStatic2X3
    {
        /// <summary>
        /// <para>
        /// Value of the planar force in x direction.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcPlanarForceMeasure2X3 PlanarForceX
        {
            get
            {
                return this.planarForceX;
            }
            set
            {
                this.planarForceX = value;
            }
        }

        private IfcPlanarForceMeasure2X3 planarForceX;

        /// <summary>
        /// <para>
        /// Value of the planar force in y direction.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcPlanarForceMeasure2X3 PlanarForceY
        {
            get
            {
                return this.planarForceY;
            }
            set
            {
                this.planarForceY = value;
            }
        }

        private IfcPlanarForceMeasure2X3 planarForceY;

        /// <summary>
        /// <para>
        /// Value of the planar force in z direction.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcPlanarForceMeasure2X3 PlanarForceZ
        {
            get
            {
                return this.planarForceZ;
            }
            set
            {
                this.planarForceZ = value;
            }
        }

        private IfcPlanarForceMeasure2X3 planarForceZ;
    }
}
