using System;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// The <em>IfcRelAssigns</em> is a subtype of <em>IfcRelationship</em> that is associated with the definition of objects. 
    /// It is the super-type of relationships that are used to assign items to groups, to processes and to products.
    /// </para>
    /// </summary>
    /// <definition>
    /// <para>IfcRelAssigns is defined as a subtype of <see langword="IfcRelationship"/>.</para>
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcRelAssigns2X3 : IfcRelationship2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjectDefinition2X3> relatedObjects;
        /// <summary>
        /// Returns RelatedObjects
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjectDefinition2X3"/>
        /// </value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjectDefinition2X3))]
        public ZenviNor.FileFormats.Ifc.IFC2X3.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjectDefinition2X3> RelatedObjects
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
        private Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectTypeEnum2X3> relatedObjectsType;
        /// <summary>
        /// Returns RelatedObjectsType
        /// </summary>
        /// <value>
        /// This attribute accepts values of type <see cref="ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectTypeEnum2X3"/>
        /// </value>
        [EntityAttribute]
        public Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectTypeEnum2X3> RelatedObjectsType
        {
            get
            {
                return relatedObjectsType; 
            }
            set
            {
                relatedObjectsType = value; 
            }
        }
    }
    /* IfcRelAssigns */
}
