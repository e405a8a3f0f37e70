using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextureCoordinateIndices4X3 : IfcEntityBase
    {

        IfcCollection<IfcType.IfcPositiveInteger4X3> _texCoordIndex;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcType.IfcPositiveInteger4X3))]
        public IfcCollection<IfcType.IfcPositiveInteger4X3> TexCoordIndex
        {
            get
            {
                return _texCoordIndex;
            }
            set
            {
                _texCoordIndex = value;
            }
        }
        IfcIndexedPolygonalFace4X3 _texCoordsOf;
        [EntityAttribute]
        public IfcIndexedPolygonalFace4X3 TexCoordsOf
        {
            get
            {
                return _texCoordsOf;
            }
            set
            {
                _texCoordsOf = value;
            }
        }
    }
}
