using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcRelAssociatesAppliedValue is one of the forward pointing relationship objects that is a subtype of the IfcRelAssociates. It can be used to relate an applied value to 
    /// arbitrary objects that have been subtypes of IfcRoot.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssociatesAppliedValue is defined as a subtype of <see langword="IfcRelAssociates"/>.</para>
    /// <para>The forward pointer to the applied value to which all related objects will be entitled with that information.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssociatesAppliedValue2X3 : IfcRelAssociates2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAppliedValue2X3 relatingAppliedValue;
        /// <summary>
        /// Returns RelatingAppliedValue
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAppliedValue2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAppliedValue2X3 RelatingAppliedValue
        {
            get
            {
                return relatingAppliedValue; 
            }
            set
            {
                relatingAppliedValue = value; 
            }
        }
    }
    /* IfcRelAssociatesAppliedValue */
}
