using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Model;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLibraryInformation : IfcExternalInformation
    {
        private IfcLabel _name;
        private IfcLabel _version;
        private IfcActorSelect _publisher;
        private IfcDateTime _versionDate;
        private IfcURIReference _location;
        private IfcText _description;

        private bool __inverse_IsDeclaredBy(IfcRelAssociatesLibrary v) => v.RelatingLibrary != null && v.RelatingLibrary.Equals(this);

        private bool __inverse_IsDefinedBy(IfcLibraryReference v) => v.ReferencedLibrary != null && v.ReferencedLibrary.Equals(this);

        [IfcAttribute]
        public IfcLabel Name {
            get => _name;
            set => _name = value;
        }

        [IfcAttribute]
        public IfcLabel Version {
            get => _version;
            set => _version = value;
        }

        [IfcAttribute]
        public IfcActorSelect Publisher {
            get => _publisher;
            set => _publisher = value;
        }

        [IfcAttribute]
        public IfcDateTime VersionDate {
            get => _versionDate;
            set => _versionDate = value;
        }

        [IfcAttribute]
        public IfcURIReference Location {
            get => _location;
            set => _location = value;
        }

        [IfcAttribute]
        public IfcText Description {
            get => _description;
            set => _description = value;
        }
    }
}
