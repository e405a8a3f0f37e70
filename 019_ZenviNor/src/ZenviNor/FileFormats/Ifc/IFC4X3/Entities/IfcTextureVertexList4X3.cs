using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextureVertexList4X3 : IfcPresentationItem4X3
    {

        IfcCollection2D<IfcType.IfcParameterValue4X3> _texCoordsList;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcType.IfcParameterValue4X3))]
        public IfcCollection2D<IfcType.IfcParameterValue4X3> TexCoordsList
        {
            get
            {
                return _texCoordsList;
            }
            set
            {
                _texCoordsList = value;
            }
        }
    }
}
