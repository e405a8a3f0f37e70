using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public abstract class IfcTextureCoordinate4X3 : IfcPresentationItem4X3
    {

        IfcCollection<IfcSurfaceTexture4X3> _maps;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcSurfaceTexture4X3))]
        public IfcCollection<IfcSurfaceTexture4X3> Maps
        {
            get
            {
                return _maps;
            }
            set
            {
                _maps = value;
            }
        }
    }
}
