using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveStyle2X3 : IfcPresentationStyle2X3
    {
		#region Private Fields

		private IfcCurveFontOrScaledCurveFontSelect2X3 fxsy;
		private IfcSizeSelect2X3 fxsz;
		private IfcColour2X3 fxta;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcCurveFontOrScaledCurveFontSelect2X3 CurveFont
        {
            get
            {
                return this.fxsy;
            }

            set
            {
                this.fxsy = value;
            }
        }

        [EntityAttribute]
        public IfcSizeSelect2X3 CurveWidth
        {
            get
            {
                return this.fxsz;
            }
            set
            {
                
                this.fxsz = value;
            }
        }

        [EntityAttribute]
        public IfcColour2X3 CurveColour
        {
            get
            {
                return this.fxta;
            }
            set
            {
                
                this.fxta = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
