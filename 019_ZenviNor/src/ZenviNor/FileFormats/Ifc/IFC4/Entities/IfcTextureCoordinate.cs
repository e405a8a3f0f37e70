using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcTextureCoordinate : IfcPresentationItem
    {

        #region backing fields
        private IfcCollection<IfcSurfaceTexture> maps;
        #endregion

        #region Entity attributes
        [IfcEntityAttribute]
        [IfcCollectionItemType(ItemType = typeof(IfcSurfaceTexture))]
        public IfcCollection<IfcSurfaceTexture> Maps
        {
            get {return this.maps;}
            set {this.maps = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
