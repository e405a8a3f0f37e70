using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceStyleWithTextures : IfcPresentationItem
    {
        private IfcCollection<IfcSurfaceTexture> textures;
        [IfcAttribute]
        [IfcList(ItemType = typeof(IfcSurfaceTexture))]
        public IfcCollection<IfcSurfaceTexture> Textures
        {
            get
            {
                return this.textures;
            }

            set
            {
                this.textures = value;
            }
        }
    }
}
