using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLibraryInformation : IfcEntityBase
    {
        private IfcLabel name;
        private IfcLabel version;
        private IfcOrganization publisher;
        private IfcCalendarDate versionDate;
        private IfcCollection<IfcLibraryReference> libraryReference;

        [zkb]
        public IfcLabel Name
        {
            get => this.name;
            set => this.name = value;
        }

        [zkb]
        public IfcLabel Version
        {
            get => this.version;
            set => this.version = value;
        }

        [zkb]
        public IfcOrganization Publisher
        {
            get => this.publisher;
            set => this.publisher = value;
        }

        [zkb]
        public IfcCalendarDate VersionDate
        {
            get => this.versionDate;
            set => this.versionDate = value;
        }

        [zkb]
        [yzj(fsyq = typeof(IfcLibraryReference))]
        public IfcCollection<IfcLibraryReference> LibraryReference
        {
            get => this.libraryReference;
            set => this.libraryReference = value;
        }
    }
}
