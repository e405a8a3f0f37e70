using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveStyleFont2X3 : IfcEntityBase
    {
		#region Private Fields

		private IfcLabel2X3 fxtb;
		private IfcCollection<IfcCurveStyleFontPattern2X3> fxtc;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return this.fxtb;
            }
            set
            {
                this.fxtb = value;
            }
        }

        [EntityAttribute]
		[TypeReference(TargetType = typeof(IfcCurveStyleFontPattern2X3))]
        public IfcCollection<IfcCurveStyleFontPattern2X3> PatternList
        {
            get
            {
                return this.fxtc;
            }
            set
            {
				this.fxtc = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
