using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    #pragma warning disable CS1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBlobTexture : IfcSurfaceTexture
    {
        private IfcIdentifier _rasterFormat;
        private IfcBinary _rasterCode;

        [IfcAttribute]
        public IfcIdentifier RasterFormat
        { 
            get => _rasterFormat; 
            set => _rasterFormat = value; 
        }

        [IfcAttribute]
        public IfcBinary RasterCode
        { 
            get => _rasterCode; 
            set => _rasterCode = value; 
        }
    }
    #pragma warning restore CS1591
}
