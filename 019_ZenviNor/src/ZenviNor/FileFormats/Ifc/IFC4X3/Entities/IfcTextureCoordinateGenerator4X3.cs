using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextureCoordinateGenerator4X3 : IfcTextureCoordinate4X3
    {

        IfcType.IfcLabel4X3 _mode;
        [EntityAttribute]
        public IfcType.IfcLabel4X3 Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }
        IfcCollection<IfcType.IfcReal4X3> _parameter;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcType.IfcReal4X3))]
        public IfcCollection<IfcType.IfcReal4X3> Parameter
        {
            get
            {
                return _parameter;
            }
            set
            {
                _parameter = value;
            }
        }
    }
}
