using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcRelAssociatesClassification is one of the forward pointing relationship objects that is a subtype of IfcRelAssociates. It associates classification 
    /// information to objects.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssociatesClassification is defined as a subtype of <see langword="IfcRelAssociates"/>.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssociatesClassification2X3 : IfcRelAssociates2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcClassificationNotationSelect2X3 relatingClassification;
        /// <summary>
        /// Returns RelatingClassification
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcClassificationNotationSelect2X3"/>
        /// </value>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcClassificationNotationSelect2X3 RelatingClassification
        {
            get
            {
                return relatingClassification; 
            }
            set
            {
                relatingClassification = value; 
            }
        }
    }
    /* IfcRelAssociatesClassification */
}
