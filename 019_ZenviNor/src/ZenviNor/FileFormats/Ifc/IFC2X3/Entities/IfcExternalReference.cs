using System.Linq;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcExternalReference indicates the general concept of a reference to non-IFC information, document, or other resource from within an Industry Foundation Classes file. It is a supertype of IfcClassificationReference, IfcDocumentReference and IfcLibraryReference.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcExternalReference;' 'ENTITY IfcExternalReference   SUPERTYPE OF(ONEOF(IfcClassificationReference,IfcDocumentReference,IfcLibraryReference));   Location : OPTIONAL   IfcLabel;   ItemReference : OPTIONAL   IfcIdentifier;   Name : OPTIONAL   IfcLabel; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcExternalReference : IfcEntityBase
    {
        #region Explicit attribute fields
        private IfcLabel mLocation;
        private IfcIdentifier mItemReference;
        private IfcLabel mName;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public IfcLabel Location {
            get { return mLocation; }
            set { mLocation = value; }
        }
        
        [PropertyAttribute]
        public IfcIdentifier ItemReference {
            get { return mItemReference; }
            set { mItemReference = value; }
        }
        
        [PropertyAttribute]
        public IfcLabel Name {
            get { return mName; }
            set { mName = value; }
        }
        #endregion
    }
}
