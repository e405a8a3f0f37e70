using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// ENTITY IfcRelDefinesByObject;.
    /// </summary>
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelDefinesByObject4X3 : IfcRelDefines4X3
    {
        private IfcCollection<IfcObject4X3> relatedObjects;

        private IfcObject4X3 relatingObject;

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
        /// Attribute RelatingObject : IfcObject.
        /// </summary>
        [EntityAttribute]
        public IfcObject4X3 RelatingObject
        {
            get
            {
                return this.relatingObject;
            }

            set
            {
                this.relatingObject = value;
            }
        }
    }
}
