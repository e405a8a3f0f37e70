using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBlobTexture : IfcSurfaceTexture
    {
        private IfcIdentifier _rasterFormat;
        private bool _rasterCode;
        [IfcAttribute]
        public IfcIdentifier RasterFormat { get { return _rasterFormat; } set { _rasterFormat = value; } }
        [IfcAttribute]
        public bool RasterCode { get { return _rasterCode; } set { _rasterCode = value; } }
    }
}
