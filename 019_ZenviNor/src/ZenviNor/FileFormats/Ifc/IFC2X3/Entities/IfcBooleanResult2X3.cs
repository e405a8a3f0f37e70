using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Select;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Interface;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcBooleanResult2X3 : IfcGeometricRepresentationItem2X3, IIfcPairSource, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBooleanOperator2X3> booleanOperator;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBooleanOperand2X3 firstOperand;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBooleanOperand2X3 secondOperand;
        IIfcSelect IIfcPairSource.GetPrimary()
        {
            return FirstOperand;
        }
        IIfcSelect IIfcPairSource.GetSecondary()
        {
            return SecondOperand;
        }
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBooleanOperator2X3> Operator
        {
            get
            {
                return this.booleanOperator;
            }
            set
            {
                this.booleanOperator = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBooleanOperand2X3 FirstOperand
        {
            get
            {
                return this.firstOperand;
            }
            set
            {
                this.firstOperand = value;
            }
        }
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBooleanOperand2X3 SecondOperand
        {
            get
            {
                return this.secondOperand;
            }
            set
            {
                this.secondOperand = value;
            }
        }
    }
}
