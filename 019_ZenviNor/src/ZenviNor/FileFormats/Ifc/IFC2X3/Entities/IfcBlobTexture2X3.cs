using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Select;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcBlobTexture2X3 : IfcSurfaceTexture2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIdentifier2X3 rasterFormat;
        private bool rasterCode;
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIdentifier2X3 RasterFormat
        {
            get
            {
                return this.rasterFormat;
            }
            set
            {
                this.rasterFormat = value;
            }
        }
        [EntityAttribute]
        public bool RasterCode
        {
            get
            {
                return this.rasterCode;
            }
            set
            {
                this.rasterCode = value;
            }
        }
    }
}
