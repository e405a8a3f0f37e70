using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcImageTexture2X3 : IfcSurfaceTexture2X3
    {
        IfcIdentifier2X3 _urlReference;

        [EntityAttribute()]
        public IfcIdentifier2X3 UrlReference
        {
            get { return this._urlReference; }
            set { this._urlReference = value; }
        }
    }
}
