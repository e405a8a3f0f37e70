using System;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcReinforcingBar defines a linear reinforcing element. It represents an individual reinforcing element and does not represent a bill of bars.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcReinforcingBar is defined as a subtype of IfcReinforcingElement.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcReinforcingBar2X3 : IfcReinforcingElement2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 nominalDiameter;
        /// <summary>
        /// Returns NominalDiameter
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 NominalDiameter
        {
            get
            {
                return nominalDiameter; 
            }
            set
            {
                nominalDiameter = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3 crossSectionArea;
        /// <summary>
        /// Returns CrossSectionArea
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3 CrossSectionArea
        {
            get
            {
                return crossSectionArea; 
            }
            set
            {
                crossSectionArea = value; 
            }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 barLength;
        /// <summary>
        /// Returns BarLength
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 BarLength
        {
            get
            {
                return barLength; 
            }
            set
            {
                barLength = value; 
            }
        }
        private Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReinforcingBarRoleEnum2X3> barRole;
        /// <summary>
        /// Returns BarRole
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReinforcingBarRoleEnum2X3"/>
        /// </value>
        [EntityAttribute]
        public Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReinforcingBarRoleEnum2X3> BarRole
        {
            get
            {
                return barRole; 
            }
            set
            {
                barRole = value; 
            }
        }
        private Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReinforcingBarSurfaceEnum2X3> barSurface;
        /// <summary>
        /// Returns BarSurface
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReinforcingBarSurfaceEnum2X3"/>
        /// </value>
        [EntityAttribute]
        public Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReinforcingBarSurfaceEnum2X3> BarSurface
        {
            get
            {
                return barSurface; 
            }
            set
            {
                barSurface = value; 
            }
        }
    }
    /* IfcReinforcingBar */
}
