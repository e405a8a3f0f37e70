using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBSplineCurveWithKnots : IfcBSplineCurve, IIfcBSplineCurveWithKnots
    {
        #region Attributes

        private IfcCollection<IfcInteger> knotMultiplicities;
        private IfcCollection<IfcParameterValue> knots;
        private IfcKnotType? knotSpec;
        #endregion


        #region IfcBSplineCurveWithKnots

        /// <summary>
        /// Corresponds to IFC attribute KnotMultiplicities
        /// </summary>
        [IfcAttribute]
        [ItemType(Type = typeof(IfcInteger))]
        public IfcCollection<IfcInteger> KnotMultiplicities
        {
            get { return knotMultiplicities; }
            set { knotMultiplicities = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute Knots
        /// </summary>
        [IfcAttribute]
        [ItemType(Type = typeof(IfcParameterValue))]
        public IfcCollection<IfcParameterValue> Knots
        {
            get { return knots; }
            set { knots = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute KnotSpec
        /// </summary>
        [IfcAttribute]
        public IfcKnotType? KnotSpec
        {
            get { return knotSpec; }
            set { knotSpec = value; }
        }

        #endregion
    }

}
