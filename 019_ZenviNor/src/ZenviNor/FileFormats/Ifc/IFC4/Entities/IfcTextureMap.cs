using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Describes a texture mapped to a face.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextureMap : IfcTextureCoordinate
    {

        #region backing fields
        private IfcCollection<IfcTextureVertex> vertices;
        private IfcFace mappedTo;
        #endregion

        #region Entity attributes
        [IfcEntityAttribute]
        [IfcCollectionItemType(ItemType = typeof(IfcTextureVertex))]
        public IfcCollection<IfcTextureVertex> Vertices
        {
            get {return this.vertices;}
            set {this.vertices = value;}
        }

        [IfcEntityAttribute]
        public IfcFace MappedTo
        {
            get {return this.mappedTo;}
            set {this.mappedTo = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
