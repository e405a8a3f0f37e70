using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextureCoordinateIndicesWithVoids4X3 : IfcTextureCoordinateIndices4X3
    {

        IfcCollection2D<IfcType.IfcPositiveInteger4X3> _innerTexCoordIndices;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcType.IfcPositiveInteger4X3))]
        public IfcCollection2D<IfcType.IfcPositiveInteger4X3> InnerTexCoordIndices
        {
            get
            {
                return _innerTexCoordIndices;
            }
            set
            {
                _innerTexCoordIndices = value;
            }
        }
    }
}
