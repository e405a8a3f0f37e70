using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using Schema=ZenviNor.FileFormats.Ifc.IFCEntities.Schema;
using ZenviNor.FileFormats.Ifc.Utils;
using CAD=ZenviNor;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>List of texture vertices.</summary>
    /// <remarks>An ifc texture vertex list is the result of 2D texture space mapping and expresses the vertices and their sequence for tiling and mapping a surface by texture.</remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextureVertexList : IfcPresentationItem
    {

        #region backing fields
        private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue> texCoordsList;
        #endregion

        #region Entity attributes
        [IfcEntityAttribute]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue> TexCoordsList
        {
            get {return this.texCoordsList;}
            set {this.texCoordsList = value;}
        }

        #endregion
    }

} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
