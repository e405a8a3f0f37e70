using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextureMap4X3 : IfcTextureCoordinate4X3
    {

        IfcCollection<IfcTextureVertex4X3> _vertices;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcTextureVertex4X3))]
        public IfcCollection<IfcTextureVertex4X3> Vertices
        {
            get
            {
                return _vertices;
            }
            set
            {
                _vertices = value;
            }
        }
        IfcFace4X3 _mappedTo;
        [EntityAttribute]
        public IfcFace4X3 MappedTo
        {
            get
            {
                return _mappedTo;
            }
            set
            {
                _mappedTo = value;
            }
        }
    }
}
