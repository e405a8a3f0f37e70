using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Texture vertex.</summary>
    /// <remarks>An ifc texture vertex is the result of 2D texture space mapping and expresses the vertices of an individual texture polygon for tiling and mapping of a surface by a texture.</remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextureVertex : IfcPresentationItem
    {

        #region backing fields
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue> coordinates;
        #endregion

        #region Entity attributes
        /// <summary>Coordinates values.</summary>
        [IfcEntityAttribute]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue> Coordinates
        {
            get {return this.coordinates;}
            set {this.coordinates = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
