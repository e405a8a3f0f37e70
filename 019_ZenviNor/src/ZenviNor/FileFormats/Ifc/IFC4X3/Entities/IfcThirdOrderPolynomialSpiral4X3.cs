using System.CodeDom.Compiler;
using IfcType = ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class IfcThirdOrderPolynomialSpiral4X3 : IfcSpiral4X3
    {

        IfcType.IfcLengthMeasure4X3 _cubicTerm;
        [EntityAttribute]
        public IfcType.IfcLengthMeasure4X3 CubicTerm
        {
            get
            {
                return _cubicTerm;
            }
            set
            {
                _cubicTerm = value;
            }
        }
        IfcType.IfcLengthMeasure4X3 _quadraticTerm;
        [EntityAttribute]
        public IfcType.IfcLengthMeasure4X3 QuadraticTerm
        {
            get
            {
                return _quadraticTerm;
            }
            set
            {
                _quadraticTerm = value;
            }
        }
        IfcType.IfcLengthMeasure4X3 _linearTerm;
        [EntityAttribute]
        public IfcType.IfcLengthMeasure4X3 LinearTerm
        {
            get
            {
                return _linearTerm;
            }
            set
            {
                _linearTerm = value;
            }
        }
        IfcType.IfcLengthMeasure4X3 _constantTerm;
        [EntityAttribute]
        public IfcType.IfcLengthMeasure4X3 ConstantTerm
        {
            get
            {
                return _constantTerm;
            }
            set
            {
                _constantTerm = value;
            }
        }
    }
}
