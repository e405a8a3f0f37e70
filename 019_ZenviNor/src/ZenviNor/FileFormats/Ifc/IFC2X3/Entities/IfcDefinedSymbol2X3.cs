using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDefinedSymbol2X3 : IfcGeometricRepresentationItem2X3
    {
		#region Private Fields

		private IfcDefinedSymbolSelect2X3 fxtl;
		private IfcCartesianTransformationOperator2D2X3 fxtm;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcDefinedSymbolSelect2X3 Definition
        {
            get
            {
                return this.fxtl;
            }
            set
            {
                this.fxtl = value;
            }
        }

        [EntityAttribute]
        public IfcCartesianTransformationOperator2D2X3 Target
        {
            get
            {
                return this.fxtm;
            }
            set
            {
                this.fxtm = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
