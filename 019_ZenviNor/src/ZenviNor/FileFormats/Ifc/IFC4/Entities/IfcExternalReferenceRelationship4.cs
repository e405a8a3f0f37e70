namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcExternalReferenceRelationship4 : IfcResourceLevelRelationship4
    {
        /// <summary>
        /// The instance of the external reference that is being referred to by the subject of this relationship.
        /// </summary>
        private IfcExternalReference4 relatingReference;
        [EntityAttributeAttribute]
        public IfcExternalReference4 RelatingReference
        {
            get
            {
                return relatingReference;
            }
            set
            {
                relatingReference = value;
            }
        }
        /// <summary>
        /// Instances being related to the external reference.
        /// </summary>
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcResourceObjectSelect4> relatedResourceObjects;
        [EntityAttributeAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcResourceObjectSelect4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcResourceObjectSelect4> RelatedResourceObjects
        {
            get
            {
                return relatedResourceObjects;
            }
            set
            {
                relatedResourceObjects = value;
            }
        }
    }
}
