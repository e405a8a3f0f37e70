using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFCCore;
using ZenviNor.FileFormats.Ifc.IFCSchema;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBooleanResult : IfcGeometricRepresentationItem, IIfcBooleanResult
    {
        private IfcBooleanOperator? _operator;
        private IfcBooleanOperand _firstOperand;
        private IfcBooleanOperand _secondOperand;
        IIfcSelect IIfcBooleanResult.FirstOperand => FirstOperand;
        IIfcSelect IIfcBooleanResult.SecondOperand => SecondOperand;
        [IfcAttribute]
        public IfcBooleanOperator? Operator { get { return _operator; } set { _operator = value; } }
        [IfcAttribute]
        public IfcBooleanOperand FirstOperand { get { return _firstOperand; } set { _firstOperand = value; } }
        [IfcAttribute]
        public IfcBooleanOperand SecondOperand { get { return _secondOperand; } set { _secondOperand = value; } }
    }
}
