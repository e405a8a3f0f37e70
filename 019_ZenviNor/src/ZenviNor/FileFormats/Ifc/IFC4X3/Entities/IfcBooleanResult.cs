using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    #pragma warning disable CS1591
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBooleanResult : IfcGeometricRepresentationItem, IBooleanOperands, IGeometrySource, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        private IfcBooleanOperator? _operator;
        private IfcBooleanOperand _firstOperand;
        private IfcBooleanOperand _secondOperand;

        IIfcSelect IBooleanOperands.GetFirstOperand()
        {
            return FirstOperand;
        }
        
        IIfcSelect IBooleanOperands.GetSecondOperand()
        {
            return SecondOperand;
        }

        [IfcAttribute]
        public IfcBooleanOperator? Operator
        { 
            get => _operator; 
            set => _operator = value; 
        }

        [IfcAttribute]
        public IfcBooleanOperand FirstOperand
        { 
            get => _firstOperand; 
            set => _firstOperand = value; 
        }

        [IfcAttribute]
        public IfcBooleanOperand SecondOperand
        { 
            get => _secondOperand; 
            set => _secondOperand = value; 
        }
    }
    #pragma warning restore CS1591
}
