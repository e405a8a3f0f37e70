using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Model;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLibraryReference : IfcExternalReference
    {
        private IfcText _description;
        private IfcLanguageId _language;
        private IfcLibraryInformation _referencedLibrary;

        private bool __inverse_ReferencesLibrary(IfcRelAssociatesLibrary v) => v.RelatingLibrary != null && v.RelatingLibrary.Equals(this);

        [IfcAttribute]
        public IfcText Description {
            get => _description;
            set => _description = value;
        }

        [IfcAttribute]
        public IfcLanguageId Language {
            get => _language;
            set => _language = value;
        }

        [IfcAttribute]
        public IfcLibraryInformation ReferencedLibrary {
            get => _referencedLibrary;
            set => _referencedLibrary = value;
        }
    }
}
