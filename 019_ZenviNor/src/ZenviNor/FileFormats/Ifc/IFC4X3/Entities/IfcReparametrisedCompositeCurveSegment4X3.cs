using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcReparametrisedCompositeCurveSegment in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcReparametrisedCompositeCurveSegment4X3 : IfcCompositeCurveSegment4X3 {
private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3 geoh;

#region Properties

/// <summary>
/// Attribute ParamLength
/// </summary>
[EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3 ParamLength {
            get {
                return geoh;
            }
            set {
                geoh = value;
            }
        }
        #endregion
}
}
