using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLibraryReference2X3 : IfcExternalReference2X3
    {
        private bool IsReferencedBy(IfcLibraryInformation2X3 libraryInformation)
        {
            return libraryInformation.LibraryReference != null && libraryInformation.LibraryReference.Contains(this);
        }
    }
}
