using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <inheritdoc />
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveStyleFontAndScaling2X3 : IfcEntityBase
    {
		#region Private Fields

		private IfcLabel2X3 fxtd;
		private IfcCurveStyleFontSelect2X3 fxte;
		private IfcPositiveRatioMeasure2X3 fxtf;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return this.fxtd;
            }
            set
            {
                this.fxtd = value;
            }
        }

        [EntityAttribute]
        public IfcCurveStyleFontSelect2X3 CurveFont
        {
            get
            {
                return this.fxte;
            }
            set
            {
                this.fxte = value;
            }
        }

        [EntityAttribute]
        public IfcPositiveRatioMeasure2X3 CurveFontScaling
        {
            get
            {
                return this.fxtf;
            }
            set
            {
                this.fxtf = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
