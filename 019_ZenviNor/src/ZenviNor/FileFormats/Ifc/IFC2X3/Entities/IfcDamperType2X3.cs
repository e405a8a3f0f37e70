using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <inheritdoc />
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDamperType2X3 : IfcFlowControllerType2X3
    {
		#region Private Fields

		private IfcDamperTypeEnum2X3? fxti;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcDamperTypeEnum2X3? PredefinedType
        {
            get
            {
                return this.fxti;
            }
            set
            {
                this.fxti = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
