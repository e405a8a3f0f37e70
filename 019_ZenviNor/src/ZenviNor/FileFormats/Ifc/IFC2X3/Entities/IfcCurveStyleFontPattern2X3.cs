using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveStyleFontPattern2X3 : IfcEntityBase
    {
		#region Private Fields

		private IfcLengthMeasure2X3 fxtg;
		private IfcPositiveLengthMeasure2X3 fxth;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcLengthMeasure2X3 VisibleSegmentLength
        {
            get
            {
                return this.fxtg;
            }
            set
            {
                this.fxtg = value;
            }
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 InvisibleSegmentLength
        {
            get
            {
                return this.fxth;
            }
            set
            {
                this.fxth = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
