using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <exclude />
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLibraryReference : IfcExternalReference
    {
        private IfcText description;
        private IfcLanguageId language;
        private IfcLibraryInformation referencedLibrary;
        [EntityAttributeAttribute]
        public IfcText Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }
        [EntityAttributeAttribute]
        public IfcLanguageId Language
        {
            get
            {
                return this.language;
            }

            set
            {
                this.language = value;
            }
        }
        [EntityAttributeAttribute]
        public IfcLibraryInformation ReferencedLibrary
        {
            get
            {
                return this.referencedLibrary;
            }

            set
            {
                this.referencedLibrary = value;
            }
        }
        private bool IsRelatingLibrary(IfcRelAssociatesLibrary relation)
        {
            return relation.RelatingLibrary != null && relation.RelatingLibrary.Equals(this);
        }
    }
}
