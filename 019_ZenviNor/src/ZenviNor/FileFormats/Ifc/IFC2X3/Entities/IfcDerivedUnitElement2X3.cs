using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedUnitElement2X3 : IfcEntityBase
    {
		#region Private Fields

		private IfcNamedUnit2X3 fxtt;
		private long fxtu;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcNamedUnit2X3 Unit
        {
            get
            {
                return this.fxtt;
            }
            set
            {
                this.fxtt = value;
            }
        }

        [EntityAttribute]
        public long Exponent
        {
            get
            {
                return this.fxtu;
            }
            set
            {
                this.fxtu = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
