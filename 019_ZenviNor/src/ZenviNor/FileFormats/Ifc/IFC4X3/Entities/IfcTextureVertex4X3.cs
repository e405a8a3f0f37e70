using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcTextureVertex4X3 : IfcPresentationItem4X3
    {

        IfcCollection<IfcType.IfcParameterValue4X3> _coordinates;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcType.IfcParameterValue4X3))]
        public IfcCollection<IfcType.IfcParameterValue4X3> Coordinates
        {
            get
            {
                return _coordinates;
            }
            set
            {
                _coordinates = value;
            }
        }
    }
}
