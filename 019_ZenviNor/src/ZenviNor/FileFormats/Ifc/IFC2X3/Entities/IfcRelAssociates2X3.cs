using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// The forward pointing relationship IfcRelAssociates is a supertype for all relationship objects that describe additional information to the 
    /// object by associating information to it. Examples are approval, library information, classification reference or document reference.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssociates is defined as a subtype of IfcRelationship.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelAssociates2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelationship2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRoot2X3> relatedObjects;
        /// <summary>
        /// Returns RelatedObjects
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRoot2X3"/>
        /// </value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRoot2X3))]
        public ZenviNor.FileFormats.Ifc.IFC2X3.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRoot2X3> RelatedObjects
        {
            get
            {
                return relatedObjects; 
            }
            set
            {
                relatedObjects = value; 
            }
        }
    }
    /* IfcRelAssociates */
}
