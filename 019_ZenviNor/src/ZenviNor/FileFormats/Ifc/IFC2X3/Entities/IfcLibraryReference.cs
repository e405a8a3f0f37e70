using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLibraryReference : IfcExternalReference
    {
        private bool IsReferencedBy(IfcLibraryInformation library)
        {
            if (library.LibraryReference != null)
                return library.LibraryReference.Contains(this);
            return false;
        }
    }
}
