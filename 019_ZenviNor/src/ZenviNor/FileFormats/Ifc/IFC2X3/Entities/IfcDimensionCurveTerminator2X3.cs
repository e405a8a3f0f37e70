using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDimensionCurveTerminator2X3 : IfcTerminatorSymbol2X3
    {
		#region Private Fields

		private IfcDimensionExtentUsage2X3? fxtw;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcDimensionExtentUsage2X3? Role
        {
            get
            {
                return this.fxtw;
            }

            set
            {
                this.fxtw = value;
            }

        }
		#endregion
        #region Constructor

        #endregion
	}
}
