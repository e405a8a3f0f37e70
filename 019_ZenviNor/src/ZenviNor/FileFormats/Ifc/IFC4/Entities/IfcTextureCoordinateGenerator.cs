using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Describes mapping of coordinates by a generation function.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextureCoordinateGenerator : IfcTextureCoordinate
    {

        #region backing fields
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel mode;
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal> parameter;
        #endregion

        #region Entity attributes
        [IfcEntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Mode
        {
            get {return this.mode;}
            set {this.mode = value;}
        }

        [IfcEntityAttribute]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal> Parameter
        {
            get {return this.parameter;}
            set {this.parameter = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
