using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcRelAssociatesMaterial is one of the forward pointing relationship 
    /// objects, that is a subtype of the IfcRelAssociates. It can be used to 
    /// relate material usage with arbitrary objects that have been subtypes of IfcRoot.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssociatesMaterial is defined as a subtype of <see langword="IfcRelAssociates"/>.</para>
    /// <para>The forward pointer to the material to which all related objects will be entitled with that information.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssociatesMaterial2X3 : IfcRelAssociates2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMaterialSelect2X3 relatingMaterial;
        /// <summary>
        /// Returns RelatingMaterial
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMaterialSelect2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMaterialSelect2X3 RelatingMaterial
        {
            get
            {
                return relatingMaterial; 
            }
            set
            {
                relatingMaterial = value; 
            }
        }
    }
    /* IfcRelAssociatesMaterial */
}
