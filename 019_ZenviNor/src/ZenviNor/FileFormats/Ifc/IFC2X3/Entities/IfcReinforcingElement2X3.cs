using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// An IfcReinforcingElement is the supertype of all reinforcing elements.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcReinforcingElement is defined as a subtype of <see langword="IfcBuildingElementComponent"/>.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcReinforcingElement2X3 : IfcBuildingElementComponent2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 steelGrade;
        /// <summary>
        /// Returns SteelGrade
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 SteelGrade
        {
            get
            {
                return steelGrade; 
            }
            set
            {
                steelGrade = value; 
            }
        }
    }
    /* IfcReinforcingElement */
}
