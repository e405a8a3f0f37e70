using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// ENTITY IfcRelDefinesByType;.
    /// </summary>
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelDefinesByType4X3 : IfcRelDefines4X3
    {
        private IfcCollection<IfcObject4X3> relatedObjects;

        private IfcTypeObject4X3 relatingType;

        /// <summary>
        /// Attribute RelatedObjects : SET OF IfcObject.
        /// </summary>
        [TypeReference(TargetType = typeof(IfcObject4X3))]
        [EntityAttribute]
        public IfcCollection<IfcObject4X3> RelatedObjects
        {
            get
            {
                return this.relatedObjects;
            }

            set
            {
                this.relatedObjects = value;
            }
        }

        /// <summary>
        /// Attribute RelatingType : IfcTypeObject.
        /// </summary>
        [EntityAttribute]
        public IfcTypeObject4X3 RelatingType
        {
            get
            {
                return this.relatingType;
            }

            set
            {
                this.relatingType = value;
            }
        }
    }
}
