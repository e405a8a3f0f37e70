using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IFC4X3 spec: Polynomial spiral definition where the relationship between the spiral length and the curvature is expressed by a second order polynomial equation.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSecondOrderPolynomialSpiral : IfcSpiral
    {

        #region Common Members
        #region Attributes
        private IfcLengthMeasure quadraticTerm;
        /// <summary>
        /// Value of the second order coefficient in the polynomial equation for spiral curves.
        /// </summary>
        [zkb]
        public IfcLengthMeasure QuadraticTerm
        {
            get
            {
                return quadraticTerm;
            }
            set
            {
                quadraticTerm = value;
            }
        }
        private IfcLengthMeasure linearTerm;
        /// <summary>
        /// Value of the first (linear) order coefficient in the polynomial equation for spiral curves.
        /// </summary>
        [zkb]
        public IfcLengthMeasure LinearTerm
        {
            get
            {
                return linearTerm;
            }
            set
            {
                linearTerm = value;
            }
        }
        private IfcLengthMeasure constantTerm;
        /// <summary>
        /// Value of the constant term in the polynomial equation for spiral curves.
        /// </summary>
        [zkb]
        public IfcLengthMeasure ConstantTerm
        {
            get
            {
                return constantTerm;
            }
            set
            {
                constantTerm = value;
            }
        }
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
