using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDateAndTime2X3 : IfcEntityBase
    {
		#region Private Fields

		private IfcCalendarDate2X3 fxtj;
		private IfcLocalTime2X3 fxtk;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcCalendarDate2X3 DateComponent
        {
            get
            {
                return this.fxtj;
            }
            set
            {
                this.fxtj = value;
            }
        }

        [EntityAttribute]
        public IfcLocalTime2X3 TimeComponent
        {
            get
            {
                return this.fxtk;
            }
            set
            {
                this.fxtk = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
