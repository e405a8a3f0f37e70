using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <exclude />
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLibraryInformation : IfcExternalInformation
    {
        private IfcLabel name;
        private IfcLabel version;
        private IfcActorSelect publisher;
        private IfcDateTime versionDate;
        private IfcURIReference location;
        private IfcText description;
        [EntityAttributeAttribute]
        public IfcLabel Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }
        [EntityAttributeAttribute]
        public IfcLabel Version
        {
            get
            {
                return this.version;
            }

            set
            {
                this.version = value;
            }
        }
        [EntityAttributeAttribute]
        public IfcActorSelect Publisher
        {
            get
            {
                return this.publisher;
            }

            set
            {
                this.publisher = value;
            }
        }
        [EntityAttributeAttribute]
        public IfcDateTime VersionDate
        {
            get
            {
                return this.versionDate;
            }

            set
            {
                this.versionDate = value;
            }
        }
        [EntityAttributeAttribute]
        public IfcURIReference Location
        {
            get
            {
                return this.location;
            }

            set
            {
                this.location = value;
            }
        }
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
        private bool IsRelatingLibrary(IfcRelAssociatesLibrary relation)
        {
            return relation.RelatingLibrary != null && relation.RelatingLibrary.Equals(this);
        }
        private bool IsReferencedLibrary(IfcLibraryReference reference)
        {
            return (object)reference.ReferencedLibrary != null && reference.ReferencedLibrary.Equals(this);
        }
    }
}
