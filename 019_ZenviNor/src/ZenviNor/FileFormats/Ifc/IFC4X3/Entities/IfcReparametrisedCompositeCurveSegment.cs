using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>An IfcReparametrisedCompositeCurveSegment is a segment of a composite curve with a specific parameter length. ParamLength is not related to the length of its geometry.</para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcReparametrisedCompositeCurveSegment: IfcCompositeCurveSegment
    {
        private IfcParameterValue _ParamLength;
        [EntityAttribute]
        public IfcParameterValue ParamLength {get { return _ParamLength;  } set {  _ParamLength = value;} }
    }
    
}
